// Stand-in for the Small Basic runtime's Primitive: the language's one value, text that reads as a
// number where it can.
namespace Microsoft.SmallBasic.Library
{
    /// <summary>
    /// Holds only text here, unlike the Small Basic Primitive, which can also hold an array of
    /// values under keys.
    /// </summary>
    public struct Primitive
    {
        private string text;

        public static implicit operator Primitive(string text)
        {
            return new Primitive { text = text };
        }

        public static implicit operator Primitive(double number)
        {
            return number.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }

        public static implicit operator string(Primitive value)
        {
            return value.ToString();
        }

        public static implicit operator int(Primitive value)
        {
            value.Read(out double number);
            return (int)number;
        }

        // Adds when both sides read as numbers, else joins the text.
        public static Primitive operator +(Primitive a, Primitive b)
        {
            return a.Read(out double x) && b.Read(out double y) ? (Primitive)(x + y) : (Primitive)(a.text + b.text);
        }

        public static Primitive operator ==(Primitive a, string b)
        {
            return string.Equals(a.ToString(), b, System.StringComparison.OrdinalIgnoreCase) ? "True" : "False";
        }

        public static Primitive operator !=(Primitive a, string b)
        {
            return ConvertToBoolean(a == b) ? "False" : "True";
        }

        public static bool ConvertToBoolean(Primitive value)
        {
            return string.Equals(value, "True", System.StringComparison.OrdinalIgnoreCase);
        }

        public override string ToString()
        {
            return text ?? "";
        }

        private bool Read(out double number)
        {
            return double.TryParse(text, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out number);
        }
    }
}
