using System.Collections.Generic;

namespace SOLNOTEC.SDK.Extension
{
    /// <summary>
    /// A list of number items named item + 1 .. item + number.
    /// </summary>
    public class CPLLCSDKExtensionUIButtonList
    {
        protected readonly List<string> Items = new List<string>();

        public CPLLCSDKExtensionUIButtonList(ICPLLCOwner owner, string coverType, int ordering, string item, int number)
        {
            for (int i = 1; i <= number; i++)
            {
                Items.Add(item + i);
            }
        }
    }

    /// <summary>
    /// A list in which one item at most is set.
    /// </summary>
    public class CPLLCSDKExtensionUIListInterlock : CPLLCSDKExtensionUIButtonList
    {
        public CPLLCSDKExtensionUIListInterlock(ICPLLCOwner owner, string coverType, int ordering, string item, int number)
            : base(owner, coverType, ordering, item, number) { }

        public string Current { get; private set; }

        /// <summary>
        /// The named item becomes the only one set; an unknown mode changes nothing.
        /// </summary>
        public void setMode(string mode)
        {
            if (Items.Contains(mode))
            {
                Current = mode;
            }
        }
    }
}
