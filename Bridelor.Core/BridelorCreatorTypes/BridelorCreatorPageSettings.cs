using System.Collections.ObjectModel;

namespace Bridelor.Core.BridelorCreatorTypes.HMIPage
{
    /// <summary>An HMI page that belongs to a sequence: the sequence's own page, or its page shown during an emergency stop.</summary>
    public class BridelorCreatorPageSettings : HMIPageItem
    {
        public BridelorCreatorSequence AssignedSequence { get => Get<BridelorCreatorSequence>(); set => Set(value); }

        /// <summary>Title the HMI shows for the page.</summary>
        public string PageNameDisplayed { get => Get<string>(); set => Set(value); }

        /// <summary>Path of the HMI's own page object the page stands for, if any.</summary>
        public string StaticHMIPage { get => Get<string>(); set => Set(value); }

        public BridelorCreatorPageProperties PageProperties { get => Get<BridelorCreatorPageProperties>(); set => Set(value); }
    }

    public class BridelorCreatorPageProperties : BridelorCreatorNotifyBase
    {
        public bool IsDuringStop { get => Get<bool>(); set => Set(value); }
        public bool HasTaskBarPage { get => Get<bool>(); set => Set(value); }
        public bool XmlContainsStaticPageName { get => Get<bool>(); set => Set(value); }
    }

    /// <summary>Makes the HMI pages of the sequences.</summary>
    public static class HMIPageGenerator
    {
        /// <summary>Adds the sequence's page (named after it); false when the sequence has one already.</summary>
        public static bool CreateSequenceHMIPageStrg(ObservableCollection<HMIPageItem> pages, BridelorCreatorSequence sequence)
        {
            if (SequenceHMIPage(pages, sequence) != null)
            {
                return false;
            }

            return pages.TryAdd(new BridelorCreatorPageSettings { AssignedSequence = sequence, Name = sequence.Name, PageNameDisplayed = sequence.Name, DiagramXML = string.Empty });
        }

        /// <summary>The sequence's own page (not its emergency stop page), or null.</summary>
        public static BridelorCreatorPageSettings SequenceHMIPage(IEnumerable<HMIPageItem> pages, BridelorCreatorSequence sequence) =>
            pages.OfType<BridelorCreatorPageSettings>().FirstOrDefault(p => p.AssignedSequence == sequence && p.PageProperties?.IsDuringStop != true);

        /// <summary>Position of the sequence's own page among the pages, -1 without one.</summary>
        public static int SequenceHMIPageIndex(IList<HMIPageItem> pages, BridelorCreatorSequence sequence) => pages.IndexOf(SequenceHMIPage(pages, sequence));

        /// <summary>Adds the page unless a page of the same name is there; true when added.</summary>
        public static bool TryAdd(this ObservableCollection<HMIPageItem> pages, HMIPageItem page)
        {
            if (pages.Any(p => p.Name == page.Name))
            {
                return false;
            }

            pages.Add(page);
            return true;
        }
    }
}
