using System.ComponentModel;

namespace MultiLang
{
    /// <summary>
    /// Description (shown by a PropertyGrid) translated through ml.ml_string with the given id and text.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.All)]
    class ml_DescriptionAttribute : DescriptionAttribute
    {
        public ml_DescriptionAttribute(int StringID, string Text)
            : base(ml.ml_string(StringID, Text))
        {
        }
    }
}
