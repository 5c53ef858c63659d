/*
 * Immutable record of an institution's name, index, online-device text and item entries, each set
 * once in the constructor.
 */
using System.Collections.Generic;

namespace SyriTix.View_Models
{
    class AvailableInstitutionVM
    {
        public AvailableInstitutionVM(string name, int index, string onlineDevices, List<AvailableInstitutionItemVM> items)
        {
            this.Name = name;
            this.Index = index;
            this.OnlineDevices = onlineDevices;
            this.Items = items;
        }

        public string Name { get; }

        public int Index { get; }

        public string OnlineDevices { get; }

        /// <summary>
        /// The list reference is kept as passed, so its contents can still change.
        /// </summary>
        public List<AvailableInstitutionItemVM> Items { get; }
    }
}
