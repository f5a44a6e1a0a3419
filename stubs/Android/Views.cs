// Stands in for Android: Android.Views (views, view groups, the layout inflater, the display) and the
// namespace Android.Views.InputMethods, as the app's files call them.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Util;

namespace Android.Views
{
    /// <summary>A view keeps its state; the phone's taps and typing raise its events.</summary>
    public class View : Java.Lang.Object
    {
        internal readonly Context context;
        internal ViewGroup parent;
        internal string kind;
        internal bool inflated;
        internal Drawable background;

        public View(Context context)
        {
            this.context = context;
            kind = GetType().Name;
        }

        public int Id { get; set; } = -1;
        public ViewStates Visibility { get; set; }
        public bool Enabled { get; set; } = true;
        public bool Clickable { get; set; }
        public bool Focusable { get; set; }

        public event EventHandler Click;
        public event EventHandler<FocusChangeEventArgs> FocusChange;
        public event EventHandler<TouchEventArgs> Touch;

        public void SetBackgroundDrawable(Drawable d) => background = d;

        public void SetBackgroundResource(int resid) => background = context.Resources.GetDrawable(resid);

        /// <summary>
        /// These three setters and SetPadding have empty bodies here, so sizes and padding change
        /// nothing, while Android applies them to the view's layout.
        /// </summary>
        public void SetMinimumWidth(int minWidth) { }

        public void SetMinimumHeight(int minHeight) { }

        public void SetPadding(int left, int top, int right, int bottom) { }

        /// <summary>The view takes its activity's focus; the view that had it loses it first.</summary>
        public bool RequestFocus(FocusSearchDirection direction)
        {
            var activity = context as App.Activity;
            if (activity != null && activity.focus != this)
            {
                View old = activity.focus;
                activity.focus = this;
                old?.FocusChange?.Invoke(old, new FocusChangeEventArgs(false));
                FocusChange?.Invoke(this, new FocusChangeEventArgs(true));
            }
            // Always true in this stub, and a view takes focus even when it is not focusable or
            // not shown; Android returns false when the view cannot take focus.
            return true;
        }

        public View FindViewById(int id) => Find(id);

        public T FindViewById<T>(int id) where T : View => (T)FindViewById(id);

        internal virtual View Find(int id) => Id == id ? this : null;

        internal bool Shown => Visibility == ViewStates.Visible && (parent == null || parent.Shown);

        /// <summary>A touch goes to the Touch handlers; unless they handled it, it clicks.</summary>
        internal virtual void Tap()
        {
            var touch = new TouchEventArgs(true);
            Touch?.Invoke(this, touch);
            if (Touch == null || !touch.Handled)
                Click?.Invoke(this, EventArgs.Empty);
        }

        public class FocusChangeEventArgs : EventArgs
        {
            public FocusChangeEventArgs(bool hasFocus) { HasFocus = hasFocus; }

            public bool HasFocus { get; }
        }

        public class TouchEventArgs : EventArgs
        {
            public TouchEventArgs(bool handled) { Handled = handled; }

            public bool Handled { get; set; }
        }
    }

    public class ViewGroup : View
    {
        internal readonly List<View> children = new List<View>();

        public ViewGroup(Context context) : base(context) { }

        public void AddView(View child)
        {
            child.parent = this;
            children.Add(child);
        }

        public void RemoveView(View view)
        {
            if (children.Remove(view))
                view.parent = null;
        }

        public void RemoveAllViewsInLayout()
        {
            children.ForEach(c => c.parent = null);
            children.Clear();
        }

        internal override View Find(int id) => base.Find(id) ?? children.Select(c => c.Find(id)).FirstOrDefault(v => v != null);
    }

    /// <summary>Makes views from the app's layout files.</summary>
    public class LayoutInflater : Java.Lang.Object
    {
        readonly Context context;

        internal LayoutInflater(Context context) { this.context = context; }

        public static LayoutInflater From(Context context) => new LayoutInflater(context);

        public View Inflate(int resource, ViewGroup root) => Inflate(resource, root, root != null);

        /// <summary>As on Android: attached to the root, the root comes back, else the layout's own root.</summary>
        public View Inflate(int resource, ViewGroup root, bool attachToRoot)
        {
            View view = context.device.Inflate(context, resource);
            if (root == null || !attachToRoot)
                return view;
            root.AddView(view);
            return root;
        }
    }

    public interface IWindowManager
    {
        Display DefaultDisplay { get; }
    }

    internal class WindowManagerImpl : IWindowManager
    {
        public Display DefaultDisplay => new Display();
    }

    public class Display : Java.Lang.Object
    {
        internal Display() { }

        /// <summary>
        /// The display is always 480 by 800 pixels at 240 dpi here, while Android reports the real
        /// screen of the device.
        /// </summary>
        public int Width => 480;
        public int Height => 800;

        public void GetMetrics(DisplayMetrics outMetrics)
        {
            outMetrics.WidthPixels = Width;
            outMetrics.HeightPixels = Height;
            outMetrics.DensityDpi = 240;
        }
    }

    public enum ViewStates { Visible = 0, Invisible = 4, Gone = 8 }

    [Flags]
    public enum GravityFlags { Right = 5, FillHorizontal = 7, Top = 48 }

    public enum FocusSearchDirection { Down = 130 }
}

namespace Android.Views.InputMethods
{
    /// <summary>Keeps the namespace that the screens import; they call nothing of it.</summary>
    public class InputMethodManager { }
}
