// AjaxControlToolkit replacement: MaskedEditExtender (input mask on a text box) and MaskedEditValidator.
using System;
using System.Globalization;
using System.Text;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace AjaxControlToolkit
{
    public enum MaskedEditType
    {
        None,
        Date,
        Number,
        Time,
        DateTime
    }

    /// <summary>
    /// Puts a mask on the text box named by TargetControlID: '9' a digit, 'L' a letter, '?' a letter or digit,
    /// any other character stands as is. The box gets maxlength, a placeholder and a pattern, and a small
    /// script fills in the fixed characters while typing.
    /// </summary>
    [NonVisualControl]
    public class MaskedEditExtender : Control
    {
        public string TargetControlID
        {
            get { return (string)ViewState["TargetControlID"] ?? ""; }
            set { ViewState["TargetControlID"] = value; }
        }

        public string Mask
        {
            get { return (string)ViewState["Mask"] ?? ""; }
            set { ViewState["Mask"] = value; }
        }

        public MaskedEditType MaskType
        {
            get { return (MaskedEditType?)ViewState["MaskType"] ?? MaskedEditType.None; }
            set { ViewState["MaskType"] = value; }
        }

        internal TextBox FindTarget()
        {
            for (Control c = NamingContainer ?? Page; c != null; c = c.NamingContainer)
            {
                var found = c.FindControl(TargetControlID) as TextBox;
                if (found != null)
                    return found;
            }
            return null;
        }

        /// <summary>The regular expression a filled-in value must match.</summary>
        public string Pattern
        {
            get
            {
                var sb = new StringBuilder();
                foreach (char ch in Mask)
                {
                    // Here '?' takes only a letter or digit, while in the toolkit it takes any
                    // character. '$', 'C', 'A' and 'N', which are mask characters there, are
                    // literals here. '/', ':', '.' and ',' stay as written instead of becoming the
                    // culture's separators.
                    switch (ch)
                    {
                        case '9': sb.Append("[0-9]"); break;
                        case 'L': sb.Append("\\p{L}"); break;
                        case '?': sb.Append("[\\p{L}0-9]"); break;
                        default: sb.Append(System.Text.RegularExpressions.Regex.Escape(ch.ToString())); break;
                    }
                }
                return sb.ToString();
            }
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            TextBox box = FindTarget();
            if (box == null || Mask.Length == 0)
                return;
            box.MaxLength = Mask.Length;
            box.Attributes["placeholder"] = Mask.Replace('9', '_').Replace('L', '_').Replace('?', '_');
            box.Attributes["pattern"] = Pattern.Replace("\\p{L}", "[^0-9\\s]");
            box.Attributes["dir"] = "ltr";
            string mask = Mask.Replace("\\", "\\\\").Replace("'", "\\'");
            box.Attributes["oninput"] = "var m='" + mask + "',v=this.value,o='',j=0;"
                + "for(var i=0;i<m.length&&j<v.length;i++){var c=m.charAt(i);"
                + "if(c=='9'||c=='L'||c=='?'){o+=v.charAt(j++);}else{o+=c;if(v.charAt(j)==c)j++;}}this.value=o;";
        }
    }

    /// <summary>
    /// Server-side check of a text box that has a MaskedEditExtender: empty allowed only when IsValidEmpty,
    /// otherwise the value must fill the mask (a Number may be shorter) and, for Time, be a time of day and, for Number, lie within
    /// MinimumValue..MaximumValue when they are given.
    /// </summary>
    public class MaskedEditValidator : BaseValidator
    {
        public string ControlExtender { get; set; }

        public bool IsValidEmpty { get; set; } = true;

        public string EmptyValueMessage { get; set; }

        public string InvalidValueMessage { get; set; }

        public string MaximumValue { get; set; }

        public string MinimumValue { get; set; }

        public string MaximumValueMessage { get; set; }

        public string MinimumValueMessage { get; set; }

        public MaskedEditValidator()
        {
            EnableClientScript = false;
        }

        private MaskedEditExtender FindExtender()
        {
            if (string.IsNullOrEmpty(ControlExtender))
                return null;
            for (Control c = NamingContainer ?? Page; c != null; c = c.NamingContainer)
            {
                var found = c.FindControl(ControlExtender) as MaskedEditExtender;
                if (found != null)
                    return found;
            }
            return null;
        }

        protected override bool EvaluateIsValid()
        {
            string value = GetControlValidationValue(ControlToValidate) ?? "";
            MaskedEditExtender extender = FindExtender();
            string placeholderless = value.Replace("_", "").Trim();
            if (placeholderless.Length == 0 || (extender != null && IsOnlyMaskLiterals(value, extender.Mask)))
            {
                ErrorMessage = EmptyValueMessage ?? ErrorMessage;
                return IsValidEmpty;
            }
            ErrorMessage = InvalidValueMessage ?? ErrorMessage;
            if (extender == null)
                return true;
            if (extender.MaskType != MaskedEditType.Number && extender.Mask.Length > 0 && !System.Text.RegularExpressions.Regex.IsMatch(value, "^" + extender.Pattern + "$"))
                return false;
            // Date and DateTime values are checked only against the mask, not as real dates,
            // unlike the toolkit validator.
            switch (extender.MaskType)
            {
                case MaskedEditType.Time:
                    TimeSpan ts;
                    if (!TimeSpan.TryParseExact(value, new[] { "hh\\:mm", "hh\\:mm\\:ss", "h\\:mm" }, CultureInfo.InvariantCulture, out ts))
                        return false;
                    break;
                case MaskedEditType.Number:
                    decimal d;
                    if (!decimal.TryParse(value, NumberStyles.Number, CultureInfo.InvariantCulture, out d))
                        return false;
                    decimal bound;
                    if (!string.IsNullOrEmpty(MinimumValue) && decimal.TryParse(MinimumValue, NumberStyles.Number, CultureInfo.InvariantCulture, out bound) && d < bound)
                    {
                        ErrorMessage = MinimumValueMessage ?? ErrorMessage;
                        return false;
                    }
                    if (!string.IsNullOrEmpty(MaximumValue) && decimal.TryParse(MaximumValue, NumberStyles.Number, CultureInfo.InvariantCulture, out bound) && d > bound)
                    {
                        ErrorMessage = MaximumValueMessage ?? ErrorMessage;
                        return false;
                    }
                    break;
            }
            return true;
        }

        private static bool IsOnlyMaskLiterals(string value, string mask)
        {
            foreach (char ch in value)
                if (ch != '_' && ch != ' ' && (mask.IndexOf(ch) < 0 || ch == '9' || ch == 'L' || ch == '?'))
                    return false;
            return true;
        }
    }
}
