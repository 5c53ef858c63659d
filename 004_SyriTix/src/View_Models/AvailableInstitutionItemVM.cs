/*
 * Immutable pair of an icon key and display text, both set at construction.
 */
namespace SyriTix.View_Models
{
    class AvailableInstitutionItemVM
    {
        public AvailableInstitutionItemVM(string iconKey, string text)
        {
            this.IconKey = iconKey;
            this.Text = text;
        }

        public string IconKey { get; }

        public string Text { get; }
    }
}
