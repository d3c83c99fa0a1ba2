// Images of the spectrum program's core (026) that its built views show: 004's RalnoVan.Settings.Resources holds them.
namespace RalnoVan.Properties
{
	internal static partial class Resources
	{
		internal static System.Drawing.Image trashBlock => RalnoVan.Settings.Resources.TrashBlock;

		internal static System.Drawing.Image VideoTransmitterIcon => RalnoVan.Settings.Resources.VideoTransmitterIcon;

		internal static System.Drawing.Image edit => RalnoVan.Settings.Resources.Edit;

		internal static System.Drawing.Image resnap => RalnoVan.Settings.Resources.Resnap;

		internal static System.Drawing.Image closeView => RalnoVan.Settings.Resources.CloseView;

		internal static System.Drawing.Image gradientDark => RalnoVan.Settings.Resources.GradientDark;

		internal static System.Drawing.Image gradientLight => RalnoVan.Settings.Resources.GradientLight;

		internal static System.Drawing.Image edit_cut => RalnoVan.Settings.Resources.EditCut;

		internal static System.Drawing.Image edit_copy => RalnoVan.Settings.Resources.EditCopy;

		internal static System.Drawing.Image edit_paste => RalnoVan.Settings.Resources.EditPaste;

		internal static System.Drawing.Image edit_bold => RalnoVan.Settings.Resources.EditBold;

		internal static System.Drawing.Image edit_italic => RalnoVan.Settings.Resources.EditItalic;

		internal static System.Drawing.Image edit_underline => RalnoVan.Settings.Resources.EditUnderline;

		internal static System.Drawing.Image edit_strikethrough => RalnoVan.Settings.Resources.EditStrikethrough;

		internal static System.Drawing.Image edit_superscript => RalnoVan.Settings.Resources.EditSuperscript;

		internal static System.Drawing.Image edit_subscript => RalnoVan.Settings.Resources.EditSubscript;

		internal static System.Drawing.Image edit_align_left => RalnoVan.Settings.Resources.EditAlignLeft;

		internal static System.Drawing.Image edit_align_center => RalnoVan.Settings.Resources.EditAlignCenter;

		internal static System.Drawing.Image edit_align_right => RalnoVan.Settings.Resources.EditAlignRight;

		internal static System.Drawing.Image edit_font => RalnoVan.Settings.Resources.EditFont;

		internal static System.Drawing.Image edit_font_color => RalnoVan.Settings.Resources.EditFontColor;

		internal static System.Drawing.Image longGripOn => RalnoVan.View.Resources.longGripOn;

		internal static System.Drawing.Image plus_16_on => RalnoVan.Settings.Resources.Plus16On;

		internal static System.Drawing.Image minus_16_on => RalnoVan.Settings.Resources.Minus16On;
	}
}
