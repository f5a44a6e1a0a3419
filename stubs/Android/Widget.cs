// Stands in for Android: Android.Widget (text, buttons, images, lists, spinners, adapters, toasts and
// the tab host), as the app's files call them.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public class TextView : View
    {
        string text = "";

        public TextView(Context context) : base(context) { }

        public string Text { get => text; set => text = value ?? ""; }
        public string Error { get; set; }
        public GravityFlags Gravity { get; set; }

        public void SetText(string text, BufferType type) => Text = text;

        public void SetText(Java.Lang.ICharSequence text, BufferType type) => Text = text?.ToString();

        /// <summary>
        /// SetTextColor and SetTypeface do nothing in this stub, while Android changes how the text
        /// is drawn.
        /// </summary>
        public void SetTextColor(Color color) { }

        public void SetTypeface(Typeface tf, TypefaceStyle style) { }

        public enum BufferType { Normal, Spannable, Editable }
    }

    public class EditText : TextView
    {
        public EditText(Context context) : base(context) { }
    }

    public class Button : TextView
    {
        public Button(Context context) : base(context) { }
    }

    public class CheckBox : Button
    {
        bool isChecked;

        public CheckBox(Context context) : base(context) { }

        public bool Checked
        {
            get => isChecked;
            set
            {
                if (isChecked == value)
                    return;
                isChecked = value;
                CheckedChange?.Invoke(this, new CheckedChangeEventArgs(value));
            }
        }

        public event EventHandler<CheckedChangeEventArgs> CheckedChange;

        /// <summary>A tap toggles the box, then clicks.</summary>
        internal override void Tap()
        {
            Checked = !Checked;
            base.Tap();
        }

        public class CheckedChangeEventArgs : EventArgs
        {
            public CheckedChangeEventArgs(bool isChecked) { IsChecked = isChecked; }

            public bool IsChecked { get; }
        }
    }

    public class ImageView : View
    {
        internal string image;

        public ImageView(Context context) : base(context) { }

        public void SetImageResource(int resId) => image = context.Resources.GetDrawable(resId).name;
    }

    public class ProgressBar : View
    {
        public ProgressBar(Context context) : base(context) { }

        /// <summary>
        /// The attribute set and the default style are ignored here, while Android styles the bar
        /// from them.
        /// </summary>
        public ProgressBar(Context context, IAttributeSet attrs, int defStyle) : base(context) { }

        public int Max { get; set; } = 100;
        public int Progress { get; set; }
        public Drawable ProgressDrawable { get; set; }
    }

    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context) { }
    }

    public class RelativeLayout : ViewGroup
    {
        public RelativeLayout(Context context) : base(context) { }
    }

    public class AbsoluteLayout : ViewGroup
    {
        public AbsoluteLayout(Context context) : base(context) { }
    }

    public class AdapterView : ViewGroup
    {
        public AdapterView(Context context) : base(context) { }

        public event EventHandler<ItemClickEventArgs> ItemClick;
        public event EventHandler<ItemSelectedEventArgs> ItemSelected;

        internal void RaiseItemClick(int position) => ItemClick?.Invoke(this, new ItemClickEventArgs(position, Adapter().GetItemId(position)));

        internal void RaiseItemSelected(int position) => ItemSelected?.Invoke(this, new ItemSelectedEventArgs(position, Adapter().GetItemId(position)));

        BaseAdapter Adapter() => (this as ListView)?.Adapter ?? (this as Spinner)?.Adapter;

        public class ItemClickEventArgs : EventArgs
        {
            public ItemClickEventArgs(int position, long id)
            {
                Position = position;
                Id = id;
            }

            public int Position { get; }
            public long Id { get; }
        }

        public class ItemSelectedEventArgs : EventArgs
        {
            public ItemSelectedEventArgs(int position, long id)
            {
                Position = position;
                Id = id;
            }

            public int Position { get; }
            public long Id { get; }
        }
    }

    /// <summary>Shows a row for each item of its adapter, made by the adapter's GetView.</summary>
    public class ListView : AdapterView
    {
        public ListView(Context context) : base(context) { }

        public BaseAdapter Adapter { get; set; }
    }

    /// <summary>Shows its adapter's items with one selected. As on Android, ItemSelected runs after the
    /// current UI work, once for each change of the selection, also for the first one of an adapter.</summary>
    public class Spinner : AdapterView
    {
        internal int selected = -1;
        int reported = -1;
        bool posted;
        BaseAdapter adapter;

        public Spinner(Context context) : base(context) { }

        public BaseAdapter Adapter
        {
            get => adapter;
            set
            {
                adapter = value;
                reported = -1;
                selected = value != null && value.Count > 0 ? 0 : -1;
                Changed();
            }
        }

        public Java.Lang.Object SelectedItem => selected < 0 ? null : new Java.Lang.String(adapter.ItemText(selected));

        public void SetSelection(int position)
        {
            if (adapter == null || position < 0 || position >= adapter.Count)
                return;
            selected = position;
            Changed();
        }

        void Changed()
        {
            if (posted)
                return;
            posted = true;
            context.device.Post(() =>
            {
                posted = false;
                if (selected >= 0 && selected != reported)
                {
                    reported = selected;
                    RaiseItemSelected(selected);
                }
            });
        }
    }

    public abstract class BaseAdapter : Java.Lang.Object
    {
        public abstract int Count { get; }

        public abstract long GetItemId(int position);

        public abstract View GetView(int position, View convertView, ViewGroup parent);

        public virtual bool AreAllItemsEnabled() => true;

        public virtual bool IsEnabled(int position) => true;

        internal abstract string ItemText(int position);
    }

    public abstract class BaseAdapter<T> : BaseAdapter
    {
        public abstract T this[int position] { get; }

        internal override string ItemText(int position) => this[position]?.ToString();
    }

    public class ArrayAdapter<T> : BaseAdapter<T>
    {
        readonly Context context;
        readonly T[] objects;

        /// <summary>
        /// The layout resource is ignored, and the adapter keeps the array itself.
        /// </summary>
        public ArrayAdapter(Context context, int textViewResourceId, T[] objects)
        {
            this.context = context;
            this.objects = objects;
        }

        public override T this[int position] => objects[position];

        public override int Count => objects.Length;

        public override long GetItemId(int position) => position;

        /// <summary>
        /// A new TextView is built with the item's text every time, ignoring convertView and the
        /// layout; Android's ArrayAdapter reuses convertView and inflates the given layout.
        /// </summary>
        public override View GetView(int position, View convertView, ViewGroup parent) => new TextView(context) { Text = ItemText(position) };

        /// <summary>
        /// Does nothing here, while Android uses the resource for the spinner's drop-down rows.
        /// </summary>
        public void SetDropDownViewResource(int resource) { }

        public int GetPosition(T item) => Array.IndexOf(objects, item);
    }

    public interface ISectionIndexer
    {
        int GetPositionForSection(int section);
        int GetSectionForPosition(int position);
        Java.Lang.Object[] GetSections();
    }

    /// <summary>The phone prints a shown toast once, after the command that showed it.</summary>
    public class Toast : Java.Lang.Object
    {
        readonly Context context;

        public Toast(Context context) { this.context = context; }

        public View View { get; set; }
        public ToastLength Duration { get; set; }

        /// <summary>
        /// Gravity and offsets are ignored here, while Android places the toast with them.
        /// </summary>
        public void SetGravity(GravityFlags gravity, int xOffset, int yOffset) { }

        public void Show() => context.device.Show(this);
    }

    public enum ToastLength { Short, Long }

    /// <summary>Tabs whose content is an activity: it is made when its tab is first shown and follows
    /// the tab bar's lifecycle (only the current tab is resumed).</summary>
    public class TabHost : Java.Lang.Object
    {
        readonly Activity owner;
        readonly Bundle saved;
        internal readonly List<TabSpec> tabs = new List<TabSpec>();
        int current = -1;

        internal TabHost(Activity owner)
        {
            this.owner = owner;
            saved = owner.restore;
        }

        public TabSpec NewTabSpec(string tag) => new TabSpec(tag);

        public void AddTab(TabSpec tabSpec)
        {
            tabs.Add(tabSpec);
            if (current < 0)
                CurrentTab = 0;
        }

        public int CurrentTab
        {
            get => current;
            set
            {
                if (value < 0 || value >= tabs.Count || value == current)
                    return;
                if (Current?.State == 3)
                    Current.MoveTo(2);
                current = value;
                TabSpec tab = tabs[value];
                if (tab.activity == null)
                    tab.activity = owner.device.Make(tab.intent, owner, saved?.values.GetValueOrDefault("tab:" + tab.Tag) as Bundle);
                tab.activity.MoveTo(Math.Min(owner.State, 3));
            }
        }

        public string CurrentTabTag => current < 0 ? null : tabs[current].Tag;

        public void SetCurrentTabByTag(string tag)
        {
            int index = tabs.FindIndex(t => t.Tag == tag);
            if (index >= 0)
                CurrentTab = index;
        }

        internal Activity Current => current < 0 ? null : tabs[current].activity;

        internal void Follow(int state)
        {
            foreach (TabSpec tab in tabs)
                if (tab.activity != null && (tab.activity == Current || tab.activity.State > state))
                    tab.activity.MoveTo(state);
        }

        internal void Save(Bundle state)
        {
            foreach (TabSpec tab in tabs.Where(t => t.activity != null))
                state.values["tab:" + tab.Tag] = tab.activity.Save();
        }

        public class TabSpec : Java.Lang.Object
        {
            internal Intent intent;
            internal Activity activity;
            internal string label;

            internal TabSpec(string tag) { Tag = tag; }

            public string Tag { get; }

            public TabSpec SetIndicator(string label, Drawable icon) { this.label = label; return this; }

            public TabSpec SetContent(Intent intent)
            {
                this.intent = intent;
                return this;
            }
        }
    }
}
