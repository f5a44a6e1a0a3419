/*
 * Adapters that feed Android list views with bundles, contacts, usage records, top-up history and
 * plain string lists, and give each list a section index for fast scrolling. Every constructor
 * makes the same pass: it maps each section key to the first position that holds it, copies the
 * distinct keys into a string array, and wraps them as Java strings that GetSections hands to
 * Android. GetPositionForSection turns a section number back into a position through those two
 * structures. GetView reuses the recycled row when Android passes one, otherwise inflates the row
 * layout, then fills its views from the item at that position.
 */
namespace ZenveLin.Android.Adapters
{
    using System.Collections.Generic;
    using System.Linq;
    using global::Android.App;
    using global::Android.Content;
    using global::Android.Graphics;
    using global::Android.Runtime;
    using global::Android.Views;
    using global::Android.Widget;

    /// <summary>
    /// List adapter for the bundle list.
    /// </summary>
    public class BundleListAdapter : BaseAdapter<Business.BL.Bundle>, ISectionIndexer
    {
      /// <summary>
      /// The activity whose LayoutInflater builds new rows in GetView.
      /// </summary>
      protected Activity context;
      /// <summary>
      /// The list being shown. The constructor replaces this empty default with the caller's list,
      /// so a null argument leaves it null.
      /// </summary>
      protected IList<Business.BL.Bundle> bundles = new List<Business.BL.Bundle>();
      /// <summary>
      /// The distinct section keys in the dictionary's key order. A section number passed to
      /// GetPositionForSection indexes this array.
      /// </summary>
      string[] sections;
      /// <summary>
      /// The same keys as Java strings. They are built once so that GetSections can return the
      /// array Android expects without converting on each call.
      /// </summary>
      Java.Lang.Object[] sectionsO;
      /// <summary>
      /// Maps each section key to the position of the first item that has it.
      /// </summary>
      private Dictionary<string, int> alphaIndexer;


      /// <summary>
      /// Only the first position of each Index value is recorded, so a later item with a key
      /// already seen adds nothing. Example: Index values A, A, B give alphaIndexer {A: 0, B: 2}
      /// and sections [A, B]. With a null list the section arrays stay null.
      /// </summary>
      public BundleListAdapter(Activity context, IList<Business.BL.Bundle> bundles) : base()
        {
            this.context = context;
            this.bundles = bundles;
			alphaIndexer = new Dictionary<string, int>();

            if (bundles != null)
            {
                for( int i = 0; i < bundles.Count; i++ ) {
                    string key = bundles[i].Index;
                    // ContainsKey keeps Add from throwing on a repeated key and keeps the earliest
                    // position for that key.
                    if(!alphaIndexer.ContainsKey(key))
                    {
                        alphaIndexer.Add(key, i);
                    }
                }

                // The array is sized from the number of distinct keys, so sections and sectionsO
                // line up index for index.
                sections = new string[alphaIndexer.Keys.Count];
                alphaIndexer.Keys.CopyTo(sections, 0);

                sectionsO = new Java.Lang.Object[sections.Length];
                for (int i = 0; i < sections.Length; i++)
                {
                    sectionsO[i] = new Java.Lang.String(sections[i]);
                }
            }
        }

        /// <summary>
        /// Rows are addressed directly by list position, with no sorting or filtering between the
        /// position and the item.
        /// </summary>
        public override Business.BL.Bundle this[int position]
        {
            get { return bundles[position]; }
        }

        /// <summary>
        /// The row id is just the position, so ids shift whenever the list contents change.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }

        public override int Count
        {
            get { return bundles.Count; }
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var item = bundles[position];
            // A recycled row is reused as is. A fresh row is inflated with attachToRoot false so
            // that the list view attaches it itself. The cast needs the layout's root to be a
            // LinearLayout; otherwise view is null and the FindViewById calls below throw.
            var view = (convertView ?? context.LayoutInflater.Inflate(Resource.Layout.RowLayoutBundleList, parent, false)) as LinearLayout;

            var txt = view.FindViewById<TextView>(Resource.Id.text);
            var image = view.FindViewById<ImageView>(Resource.Id.image);
            txt.SetText(bundles[position].Name, TextView.BufferType.Normal);
            return view;
        }

        /// <summary>
        /// Traced with sections [A, B] and alphaIndexer {A: 0, B: 2}: section 1 gives key B, which
        /// gives position 2. A section number outside the sections array throws
        /// IndexOutOfRangeException.
        /// </summary>
        public int GetPositionForSection(int section)
        {
            return alphaIndexer[sections[section]];
        }

        public int GetSectionForPosition(int position)
        {
            // Returns 1 for every position, whatever the item's key.
            return 1;
        }

        /// <summary>
        /// Returns the array built in the constructor, which is null when the list was null.
        /// </summary>
        public Java.Lang.Object[] GetSections()
        {
            return sectionsO;
        }
    }

    /// <summary>
    /// List adapter for the bundle list.
    /// </summary>
    public class BuyBundleListAdapter : BaseAdapter<Business.BL.Bundle>, ISectionIndexer
    {
      protected Activity context;
      protected IList<Business.BL.Bundle> bundles = new List<Business.BL.Bundle>();
      string[] sections;
      Java.Lang.Object[] sectionsO;
      private Dictionary<string, int> alphaIndexer;
      private ProgressDialog progress;

      /// <summary>
      /// Builds the section index in the same way as BundleListAdapter, over the list in the order
      /// it was given, not in the sorted order that GetView uses.
      /// </summary>
      public BuyBundleListAdapter(Activity context, IList<Business.BL.Bundle> bundles) : base()
      {
        this.context = context;
        this.bundles = bundles;
          alphaIndexer = new Dictionary<string, int>();

          if (bundles != null)
          {
              for (int i = 0; i < bundles.Count; i++)
              {
                  string key = bundles[i].Index;
                  if (!alphaIndexer.ContainsKey(key))
                  {
                      alphaIndexer.Add(key, i);
                  }
              }

              sections = new string[alphaIndexer.Keys.Count];
              alphaIndexer.Keys.CopyTo(sections, 0);

              sectionsO = new Java.Lang.Object[sections.Length];
              for (int i = 0; i < sections.Length; i++)
              {
                  sectionsO[i] = new Java.Lang.String(sections[i]);
              }
          }
      }

      public override Business.BL.Bundle this[int position]
      {
          get { return bundles[position]; }
      }

      public override long GetItemId(int position)
      {
          return position;
      }

      public override int Count
      {
          get { return bundles.Count; }
      }

      public override View GetView(int position, View convertView, ViewGroup parent)
      {
          // Each call sorts a fresh copy of the whole list by BundleRecurrence and takes the item
          // at this position from that copy. OrderBy is stable, so bundles with equal recurrence
          // keep their original relative order. The indexer and the section positions still refer
          // to the unsorted list.
          var item = bundles.OrderBy(x => x.BundleRecurrence).ToList()[position];
          var view = (convertView ?? context.LayoutInflater.Inflate(Resource.Layout.RowLayoutBuyBundleList, parent, false)) as LinearLayout;

          var txt = view.FindViewById<TextView>(Resource.Id.text);
          var image = view.FindViewById<ImageView>(Resource.Id.image);
          // Bundles that recur next month get bundleIcon3, and every other recurrence gets
          // bundleIcon. The icon is set on every call, so a recycled row never keeps the previous
          // row's icon.
          if (item.BundleRecurrence == Business.AdministrationService.BundleRecurrence.nextMonth)
          {
              image.SetImageResource(Resource.Drawable.bundleIcon3);
          }
          else
          {
              image.SetImageResource(Resource.Drawable.bundleIcon);
          }
          
          // Name is parsed as HTML, so markup in the bundle name is rendered, not shown as text.
          // It comes from the same sorted item as the icon.
          txt.SetText(global::Android.Text.Html.FromHtml(item.Name), TextView.BufferType.Normal);
          return view;
      }

      /// <summary>
      /// The positions returned here come from the unsorted list, as built in the constructor.
      /// </summary>
      public int GetPositionForSection(int section)
        {
            return alphaIndexer[sections[section]];
        }

        public int GetSectionForPosition(int position)
        {
            // A constant 1, as in the other adapters.
            return 1;
        }

        public Java.Lang.Object[] GetSections()
        {
            return sectionsO;
        }
    }

    /// <summary>
    /// List adapter for the account profile.
    /// </summary>
    public class ContactListAdapter : BaseAdapter<Business.BL.Contact>, ISectionIndexer
    {
      protected Activity context;
      protected IList<Business.BL.Contact> account = new List<Business.BL.Contact>();
      string[] sections;
      Java.Lang.Object[] sectionsO;
      private Dictionary<string, int> alphaIndexer;


      /// <summary>
      /// Takes a concrete List but stores it as IList. The section pass is the same as in the
      /// bundle adapters, keyed by each contact's Index.
      /// </summary>
      public ContactListAdapter(Activity context, List<Business.BL.Contact> account) : base()
      {
        this.context = context;
        this.account = account;
        alphaIndexer = new Dictionary<string, int>();

        if (account != null)
        {
          for (int i = 0; i < account.Count; i++)
          {
            string key = account[i].Index;
            if (!alphaIndexer.ContainsKey(key))
            {
              alphaIndexer.Add(key, i);
            }
          }

          sections = new string[alphaIndexer.Keys.Count];
          alphaIndexer.Keys.CopyTo(sections, 0);

          sectionsO = new Java.Lang.Object[sections.Length];
          for (int i = 0; i < sections.Length; i++)
          {
            sectionsO[i] = new Java.Lang.String(sections[i]);
          }
        }
      }

      public override Business.BL.Contact this[int position]
      {
        get { return account[position]; }
      }

      public override long GetItemId(int position)
      {
        return position;
      }

      public override int Count
      {
        get { return account.Count; }
      }

      public override View GetView(int position, View convertView, ViewGroup parent)
      {
        var item = account[position];
        var view = (convertView ?? context.LayoutInflater.Inflate(Resource.Layout.RowLayoutContactList, parent, false)) as LinearLayout;
        var textCat = view.FindViewById<TextView>(Resource.Id.text);
        var txt = view.FindViewById<TextView>(Resource.Id.price);
        var image = view.FindViewById<ImageView>(Resource.Id.image);

        // The first two rows get the header background and all others get the no-over background,
        // which matches IsEnabled disabling exactly those two rows. Setting the background on
        // every call keeps a recycled row from carrying the wrong one.
        if (position == 0 || position == 1)
        {
            image.SetBackgroundDrawable(context.Resources.GetDrawable(Resource.Drawable.cell_selectorHeader));
        }
        else
        {
            image.SetBackgroundDrawable(context.Resources.GetDrawable(Resource.Drawable.cell_selectorNoOver));
        }

        // Type goes into the view with id text, and Value goes into the view with id price.
        textCat.SetText(account[position].Type, TextView.BufferType.Normal);
        txt.SetText(account[position].Value, TextView.BufferType.Normal);

        return view;
      }

      public int GetPositionForSection(int section)
      {
        return alphaIndexer[sections[section]];
      }

      public int GetSectionForPosition(int position)
      {
        return 1;
      }

      public Java.Lang.Object[] GetSections()
      {
        return sectionsO;
      }

      /// <summary>
      /// Returns true even though IsEnabled disables positions 0 and 1.
      /// </summary>
      public override bool AreAllItemsEnabled()
      {
        return true;
      }

      public override bool IsEnabled(int position)
      {
        // Positions 0 and 1 cannot be clicked or selected, and every later position can.
        if (position == 0 || position == 1)
        {
            return false;
        }
        else
        {
            return true;
        }
      }
    }

    /// <summary>
    /// List adapter for the account overview.
    /// </summary>
    public class UsageDetailAdapter : BaseAdapter<Business.BL.Contact>, ISectionIndexer
    {
      protected Activity context;
      protected IList<Business.BL.Contact> account = new List<Business.BL.Contact>();
      string[] sections;
      Java.Lang.Object[] sectionsO;
      private Dictionary<string, int> alphaIndexer;


      /// <summary>
      /// Builds the same index as ContactListAdapter, keyed by each contact's Index.
      /// </summary>
      public UsageDetailAdapter(Activity context, List<Business.BL.Contact> account) : base()
      {
        this.context = context;
        this.account = account;
        alphaIndexer = new Dictionary<string, int>();

        if (account != null)
        {
          for (int i = 0; i < account.Count; i++)
          {
            string key = account[i].Index;
            if (!alphaIndexer.ContainsKey(key))
            {
              alphaIndexer.Add(key, i);
            }
          }

          sections = new string[alphaIndexer.Keys.Count];
          alphaIndexer.Keys.CopyTo(sections, 0);

          sectionsO = new Java.Lang.Object[sections.Length];
          for (int i = 0; i < sections.Length; i++)
          {
            sectionsO[i] = new Java.Lang.String(sections[i]);
          }
        }
      }

      public override Business.BL.Contact this[int position]
      {
        get { return account[position]; }
      }

      public override long GetItemId(int position)
      {
        return position;
      }

      public override int Count
      {
        get { return account.Count; }
      }

      public override View GetView(int position, View convertView, ViewGroup parent)
      {
        var item = account[position];
        // Reuses the contact row layout, so the same text and price views hold Type and Value.
        var view = (convertView ?? context.LayoutInflater.Inflate(Resource.Layout.RowLayoutContactList, parent, false)) as LinearLayout;
        var textCat = view.FindViewById<TextView>(Resource.Id.text);
        var txt = view.FindViewById<TextView>(Resource.Id.price);
        var image = view.FindViewById<ImageView>(Resource.Id.image);

        // Every row gets the header background, unlike ContactListAdapter, which gives it only to
        // the first two rows.
        image.SetBackgroundDrawable(context.Resources.GetDrawable(Resource.Drawable.cell_selectorHeader));

        textCat.SetText(account[position].Type, TextView.BufferType.Normal);
        txt.SetText(account[position].Value, TextView.BufferType.Normal);

        return view;
      }

      public int GetPositionForSection(int section)
      {
        return alphaIndexer[sections[section]];
      }

      public int GetSectionForPosition(int position)
      {
        return 1;
      }

      public Java.Lang.Object[] GetSections()
      {
        return sectionsO;
      }

      public override bool AreAllItemsEnabled()
      {
        return true;
      }

      /// <summary>
      /// No row is enabled, so the list shows rows without taking clicks, while AreAllItemsEnabled
      /// still reports true.
      /// </summary>
      public override bool IsEnabled(int position)
      {
        return false;
      }
    }

    /// <summary>
    /// List adapter for the usage history.
    /// </summary>
    public class UsageListAdapter : BaseAdapter<Business.AdministrationService.WebUsage>, ISectionIndexer
    {
        protected Activity context;
        /// <summary>
        /// The response whose UsageHistory collection supplies the rows. Count and the indexer read
        /// that collection on each call.
        /// </summary>
        protected Business.AdministrationService.UsageHistoryResponse history = new Business.AdministrationService.UsageHistoryResponse();
        string[] sections;
        Java.Lang.Object[] sectionsO;
        private Dictionary<string, int> alphaIndexer;


        /// <summary>
        /// history itself must not be null, because only its UsageHistory collection is checked.
        /// When UsageHistory is null, the section arrays stay null.
        /// </summary>
        public UsageListAdapter(Activity context, Business.AdministrationService.UsageHistoryResponse history)
        {
            this.context = context;
            this.history = history;
            alphaIndexer = new Dictionary<string, int>();

            if (history.UsageHistory != null)
            {
                for (int i = 0; i < history.UsageHistory.Count(); i++)
                {
                    // The key is the first character of the date in dd-MM-yyyy form, which is the
                    // tens digit of the day, so there are at most four sections, 0 to 3. Example:
                    // the 17th formats as 17-..., giving key 1, and the 5th formats as 05-...,
                    // giving 0. ToUpper changes nothing for digits.
                    string key = history.UsageHistory[i].Date.ToString("dd-MM-yyyy")[0].ToString().ToUpper();
                    if (!alphaIndexer.ContainsKey(key))
                    {
                        alphaIndexer.Add(key, i);
                    }
                }

                sections = new string[alphaIndexer.Keys.Count];
                alphaIndexer.Keys.CopyTo(sections, 0);

                sectionsO = new Java.Lang.Object[sections.Length];
                for (int i = 0; i < sections.Length; i++)
                {
                    sectionsO[i] = new Java.Lang.String(sections[i]);
                }
            }
        }

        public override Business.AdministrationService.WebUsage this[int position]
        {
            get { return history.UsageHistory[position]; }
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override int Count
        {
            // Count() is the LINQ extension and is evaluated on every call.
            get { return history.UsageHistory.Count(); }
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var item = history.UsageHistory[position];
            var view = (convertView ?? context.LayoutInflater.Inflate(Resource.Layout.RowLayoutUsageOverview, parent, false)) as LinearLayout;

            var _date = view.FindViewById<TextView>(Resource.Id.date);
            var _description = view.FindViewById<TextView>(Resource.Id.text);
            var _amount = view.FindViewById<TextView>(Resource.Id.amount);

            // Any traffic type other than tData is shown by its enum name.
            string description = item.TrafficType.ToString();
            if (item.TrafficType == Business.AdministrationService.TrafficType.tData)
            {
                description = "Data";
            }

            _date.SetText(item.Date.ToString("dd-MM-yyyy HH:mm"), TextView.BufferType.Normal);
            // The type is upper-cased and followed by a colon, the direction and the number, for
            // example DATA: then the direction and number.
            _description.SetText(description.ToUpper() + ": " + item.Direction + " " + item.Number, TextView.BufferType.Normal);
            // Format F writes a fixed-point number using the current culture's default decimal
            // digits, so 2.5 becomes 2.50 when that default is two.
            _amount.SetText("€ " + item.Costs.ToString("F"), TextView.BufferType.Normal);

            return view;
        }

        public int GetPositionForSection(int section)
        {
            return alphaIndexer[sections[section]];
        }

        public int GetSectionForPosition(int position)
        {
            return 1;
        }

        public Java.Lang.Object[] GetSections()
        {
            return sectionsO;
        }
    }

    /// <summary>
    /// List adapter for the reload history.
    /// </summary>
  public class ReloadHistoryListAdapter : BaseAdapter<Business.AdministrationService.WebTopupHistory>, ISectionIndexer
    {
        protected Activity context;
        protected Business.AdministrationService.TopupHistoryResponse history = new Business.AdministrationService.TopupHistoryResponse();
        string[] sections;
        Java.Lang.Object[] sectionsO;
        private Dictionary<string, int> alphaIndexer;


        /// <summary>
        /// Unlike UsageListAdapter, this checks history itself for null, but once history is
        /// present it requires WebTopupHistories to be non-null.
        /// </summary>
        public ReloadHistoryListAdapter(Activity context, Business.AdministrationService.TopupHistoryResponse history)
        {
            this.context = context;
            this.history = history;
            alphaIndexer = new Dictionary<string, int>();

            if (history != null)
            {
                for (int i = 0; i < history.WebTopupHistories.Count(); i++)
                {
                    // The key is the two-digit day of the month, so there can be up to 31
                    // sections. Example: a top-up on the 7th gives key 07, and only the first
                    // top-up on any 7th has its position recorded.
                    string key = history.WebTopupHistories[i].Date.ToString("dd").ToUpper();
                    if (!alphaIndexer.ContainsKey(key))
                    {
                        alphaIndexer.Add(key, i);
                    }
                }

                sections = new string[alphaIndexer.Keys.Count];
                alphaIndexer.Keys.CopyTo(sections, 0);

                sectionsO = new Java.Lang.Object[sections.Length];
                for (int i = 0; i < sections.Length; i++)
                {
                    sectionsO[i] = new Java.Lang.String(sections[i]);
                }
            }
        }

        public override Business.AdministrationService.WebTopupHistory this[int position]
        {
            get { return history.WebTopupHistories[position]; }
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override int Count
        {
            // Count() is evaluated on each call, over the collection held by the response.
            get { return history.WebTopupHistories.Count(); }
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var item = history.WebTopupHistories[position];
            var view = (convertView ?? context.LayoutInflater.Inflate(Resource.Layout.RowLayoutReloadHistory, parent, false)) as LinearLayout;

            var _text = view.FindViewById<TextView>(Resource.Id.text);
            var _date = view.FindViewById<TextView>(Resource.Id.date);
            var _amount = view.FindViewById<TextView>(Resource.Id.amount);

            _text.SetText(history.WebTopupHistories[position].Description, TextView.BufferType.Normal);
            _date.SetText(history.WebTopupHistories[position].Date.ToString("dd-MM-yyyy HH:mm"), TextView.BufferType.Normal);
            // Amount is set as it is given, with no formatting here.
            _amount.SetText(history.WebTopupHistories[position].Amount, TextView.BufferType.Normal);

            return view;
        }

        public int GetPositionForSection(int section)
        {
            return alphaIndexer[sections[section]];
        }

        public int GetSectionForPosition(int position)
        {
            return 1;
        }

        public Java.Lang.Object[] GetSections()
        {
            return sectionsO;
        }

        public override bool AreAllItemsEnabled()
        {
            return true;
        }

        /// <summary>
        /// Every row is disabled, so the top-up history can be read but its rows cannot be clicked
        /// or selected.
        /// </summary>
        public override bool IsEnabled(int position)
        {
            return false;
        }
    }

    /// <summary>
    /// List adapter for the settings window.
    /// </summary>
    public class SettingsListAdapter : BaseAdapter<string>, ISectionIndexer
    {
      protected Activity context;
      protected IList<string> items = new List<string>();
      string[] sections;
      Java.Lang.Object[] sectionsO;
      private Dictionary<string, int> alphaIndexer;


      /// <summary>
      /// items must not be null, because its Count is read without a check. Each item's text is its
      /// own section key, so a repeated text maps to its first position. Example: items [Profile,
      /// Help, Profile] give sections [Profile, Help] with positions 0 and 1.
      /// </summary>
      public SettingsListAdapter(Activity context, IList<string> items) : base()
      {
        this.context = context;
        this.items = items;
        alphaIndexer = new Dictionary<string, int>();

        for (int i = 0; i < items.Count; i++)
        {
          // Using the whole text as the key makes one section for each distinct entry.
          string key = items[i];
          if (!alphaIndexer.ContainsKey(key))
          {
            alphaIndexer.Add(key, i);
          }
        }

        sections = new string[alphaIndexer.Keys.Count];
        alphaIndexer.Keys.CopyTo(sections, 0);

        sectionsO = new Java.Lang.Object[sections.Length];
        for (int i = 0; i < sections.Length; i++)
        {
          sectionsO[i] = new Java.Lang.String(sections[i]);
        }
      }

      public override string this[int position]
      {
        get { return items[position]; }
      }

      public override long GetItemId(int position)
      {
        return position;
      }

      public override int Count
      {
        get { return items.Count; }
      }

      public override View GetView(int position, View convertView, ViewGroup parent)
      {
        var item = items[position];
        // Only the text view of the settings row is filled, and the item string is shown as given.
        var view = (convertView ?? context.LayoutInflater.Inflate(Resource.Layout.RowLayoutSettings, parent, false)) as LinearLayout;
        var textCat = view.FindViewById<TextView>(Resource.Id.text);

        textCat.SetText(items[position], TextView.BufferType.Normal);

        return view;
      }

      public int GetPositionForSection(int section)
      {
        return alphaIndexer[sections[section]];
      }

      public int GetSectionForPosition(int position)
      {
        return 1;
      }

      public Java.Lang.Object[] GetSections()
      {
        return sectionsO;
      }
    }

  /// <summary>
    /// List adapter for the reload window.
    /// </summary>
    public class ReloadListAdapter : BaseAdapter<string>, ISectionIndexer
    {
        protected Activity context;
        protected IList<string> items = new List<string>();
        string[] sections;
        Java.Lang.Object[] sectionsO;
        private Dictionary<string, int> alphaIndexer;


        /// <summary>
        /// Works like SettingsListAdapter: items must not be null, and each distinct text forms its
        /// own section.
        /// </summary>
        public ReloadListAdapter(Activity context, IList<string> items)
            : base()
        {
            this.context = context;
            this.items = items;
            alphaIndexer = new Dictionary<string, int>();

            for (int i = 0; i < items.Count; i++)
            {
                string key = items[i];
                if (!alphaIndexer.ContainsKey(key))
                {
                    alphaIndexer.Add(key, i);
                }
            }

            sections = new string[alphaIndexer.Keys.Count];
            alphaIndexer.Keys.CopyTo(sections, 0);

            sectionsO = new Java.Lang.Object[sections.Length];
            for (int i = 0; i < sections.Length; i++)
            {
                sectionsO[i] = new Java.Lang.String(sections[i]);
            }
        }

        public override string this[int position]
        {
            get { return items[position]; }
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override int Count
        {
            get { return items.Count; }
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var item = items[position];
            // Uses the settings row layout, so reload entries are drawn the same way as settings
            // entries.
            var view = (convertView ?? context.LayoutInflater.Inflate(Resource.Layout.RowLayoutSettings, parent, false)) as LinearLayout;
            var textCat = view.FindViewById<TextView>(Resource.Id.text);

            textCat.SetText(items[position], TextView.BufferType.Normal);

            return view;
        }

        public int GetPositionForSection(int section)
        {
            return alphaIndexer[sections[section]];
        }

        public int GetSectionForPosition(int position)
        {
            // Returns 1 for every position, as in all the adapters here.
            return 1;
        }

        public Java.Lang.Object[] GetSections()
        {
            return sectionsO;
        }

    }
}
