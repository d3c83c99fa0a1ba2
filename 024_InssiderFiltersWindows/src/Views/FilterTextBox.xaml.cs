using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using RalnoVan.Infrastructure.Interfaces;

namespace Inssider.Filters.Windows.Views
{
    /// <summary>
    /// Interaction logic for FilterTextBox.xaml
    /// </summary>
    public partial class FilterTextBox : UserControl
    {
        #region "Dependency Properties"

        public static readonly DependencyProperty CommandParameterProperty = DependencyProperty.Register("CommandParameter",
                                                                                                         typeof (object), typeof (FilterTextBox),
                                                                                                         new PropertyMetadata());

        /// <summary>
        /// OnCommandChanged runs on every change of Command, including a change back to null.
        /// </summary>
        public static readonly DependencyProperty CommandProperty = DependencyProperty.Register("Command",
                                                                                                typeof (ICommand),
                                                                                                typeof (FilterTextBox),
                                                                                                new PropertyMetadata(
                                                                                                    OnCommandChanged));
        public static readonly DependencyProperty CommandTargetProperty =
            DependencyProperty.Register("CommandTarget",
                                        typeof (IInputElement), typeof (FilterTextBox), new PropertyMetadata());

        /// <summary>
        /// There is no default, so the list is null until the host supplies one, and readers must
        /// allow for that.
        /// </summary>
        public static readonly DependencyProperty DropDownListProperty =
            DependencyProperty.Register("DropDownList", typeof (IEnumerable<string>),
                                        typeof (FilterTextBox), new PropertyMetadata());

        /// <summary>
        /// Defaults to "Show", which pairs with the "Hide" default of SecondOptionText.
        /// </summary>
        public static readonly DependencyProperty FirstOptionTextProperty =
            DependencyProperty.Register("FirstOptionText", typeof (string),
                                        typeof (FilterTextBox), new PropertyMetadata("Show"));
        /// <summary>
        /// Falls back to the literal "Default" when the host sets no label.
        /// </summary>
        public static DependencyProperty LabelTextProperty =
            DependencyProperty.Register("LabelText", typeof (string),
                                        typeof (FilterTextBox), new PropertyMetadata("Default"));
        public static readonly DependencyProperty SecondOptionTextProperty =
            DependencyProperty.Register("SecondOptionText", typeof (string),
                                        typeof (FilterTextBox), new PropertyMetadata("Hide"));
        /// <summary>
        /// Empty metadata on a bool gives a default of false.
        /// </summary>
        public static readonly DependencyProperty ShowBoxOnlyProperty =
            DependencyProperty.Register("ShowBoxOnly", typeof (bool),
                                        typeof (FilterTextBox), new PropertyMetadata());

        /// <summary>
        /// The default is null, so the box can run with no validator at all.
        /// </summary>
        public static readonly DependencyProperty ValidatorProperty = DependencyProperty.Register("Validator",
                                                                                                typeof (IValidator),
                                                                                                typeof (FilterTextBox),
                                                                                                new PropertyMetadata(
                                                                                                    null));

        #endregion

        #region Normal Properties

        public IValidator Validator
        {
            // The property is registered as IValidator, so SetValue rejects any other type and
            // this cast only ever sees an IValidator or null.
            get { return (IValidator) GetValue(ValidatorProperty); }
            set { SetValue(ValidatorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the command.
        /// </summary>
        /// <value>
        /// The command.
        /// </value>
        public ICommand Command
        {
            // SetValue rejects any value that is not an ICommand, so the cast cannot fail; it
            // yields null while no command is bound.
            get { return (ICommand) GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        /// <summary>
        /// Gets or sets the command parameter.
        /// </summary>
        /// <value>
        /// The command parameter.
        /// </value>
        public object CommandParameter
        {
            // Typed object, so any value goes through unchecked, and it is null unless set.
            get { return GetValue(CommandParameterProperty); }
            set { SetValue(CommandParameterProperty, value); }
        }

        /// <summary>
        /// Gets or sets the command target.
        /// </summary>
        /// <value>
        /// The command target.
        /// </value>
        public IInputElement CommandTarget
        {
            get { return (IInputElement) GetValue(CommandTargetProperty); }
            set { SetValue(CommandTargetProperty, value); }
        }

        /// <summary>
        /// Gets or sets the drop down list.
        /// </summary>
        /// <value>
        /// The drop down list.
        /// </value>
        public IEnumerable<string> DropDownList
        {
            // The cast returns null while no list is bound, so the result needs a null check
            // before it is enumerated.
            get { return (IEnumerable<string>) GetValue(DropDownListProperty); }
            set { SetValue(DropDownListProperty, value); }
        }

        /// <summary>
        /// Gets or sets the first option text.
        /// </summary>
        /// <value>
        /// The first option text.
        /// </value>
        public string FirstOptionText
        {
            get { return (string) GetValue(FirstOptionTextProperty); }
            set { SetValue(FirstOptionTextProperty, value); }
        }

        /// <summary>
        /// Gets or sets the label text.
        /// </summary>
        /// <value>
        /// The label text.
        /// </value>
        public string LabelText
        {
            get { return (string) GetValue(LabelTextProperty); }
            set { SetValue(LabelTextProperty, value); }
        }

        /// <summary>
        /// Gets or sets the second option text.
        /// </summary>
        /// <value>
        /// The second option text.
        /// </value>
        public string SecondOptionText
        {
            get { return (string) GetValue(SecondOptionTextProperty); }
            set { SetValue(SecondOptionTextProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [show box only].
        /// </summary>
        /// <value>
        /// <c>true</c> if [show box only]; otherwise, <c>false</c>.
        /// </value>
        public bool ShowBoxOnly
        {
            // The unboxing cast is safe because a value-type dependency property never holds null;
            // an unset value reads false.
            get { return (bool) GetValue(ShowBoxOnlyProperty); }
            set { SetValue(ShowBoxOnlyProperty, value); }
        }

        #endregion

        #region Private Variables

        private bool FilterBoxFailsafe;

        #endregion
    }
}
