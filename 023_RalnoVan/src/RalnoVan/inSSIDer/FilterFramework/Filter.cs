using System;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace FilterFramework
{
    /// <summary>
    /// A filter on a public property of T. Numbers compare as numbers; anything else compares by
    /// its text, without regard to case.
    /// </summary>
    public class Filter<T> : IFilter<T>
    {
        public static readonly string[] Operators = { "=", "!=", "<", "<=", ">", ">=" };

        private readonly PropertyInfo _property;
        private string _operator;

        /// <exception cref="ArgumentException">T has no such property, or the operator is unknown.</exception>
        public Filter(string leftExpression, string op, string rightExpression)
        {
            _property = typeof(T).GetProperty(leftExpression ?? string.Empty);
            if (_property == null)
                throw new ArgumentException(string.Format("No property '{0}' to filter on", leftExpression));

            LeftExpression = leftExpression;
            Operator = op;
            RightExpression = rightExpression ?? string.Empty;
            IsEnabled = true;
        }

        public bool IsEnabled { get; set; }

        public string LeftExpression { get; private set; }

        public string Operator
        {
            get { return _operator; }
            set
            {
                if (!Operators.Contains(value))
                    throw new ArgumentException(string.Format("Unknown operator '{0}'", value));
                _operator = value;
            }
        }

        public string RightExpression { get; set; }

        /// <summary>
        /// Reads "Property op value", e.g. "Channel >= 1" or "Ssid = my net"; the property is
        /// named with or without its "My" prefix, and the value is the rest of the line.
        /// </summary>
        /// <exception cref="ArgumentException">The text is not of that form.</exception>
        public static Filter<T> Parse(string expression)
        {
            string[] parts = (expression ?? string.Empty).Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length < 2)
                throw new ArgumentException(string.Format("'{0}' is not 'Property operator value'", expression));

            string property = parts[0].StartsWith("My") ? parts[0] : "My" + parts[0];
            return new Filter<T>(property, parts[1], parts.Length > 2 ? parts[2].Trim() : string.Empty);
        }

        public bool Evaluate(T item)
        {
            object value = _property.GetValue(item, null);
            int comparison;

            double number;
            if (value is int || value is uint || value is long || value is double || value is float)
            {
                if (!double.TryParse(RightExpression, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
                    return false;
                comparison = Convert.ToDouble(value, CultureInfo.InvariantCulture).CompareTo(number);
            }
            else
            {
                comparison = string.Compare(value == null ? string.Empty : value.ToString(), RightExpression,
                    StringComparison.OrdinalIgnoreCase);
            }

            switch (Operator)
            {
                case "=": return comparison == 0;
                case "!=": return comparison != 0;
                case "<": return comparison < 0;
                case "<=": return comparison <= 0;
                case ">": return comparison > 0;
                default: return comparison >= 0;
            }
        }
    }
}
