/*
 * Shows a CustomPickerWithImage as a native Android Spinner through the older renderer model. Its
 * PickerSource adapter reads text and image names from the element's CustomItemSource. The closed
 * spinner shows only the item text. Each dropdown row shows a drawable found by image name next to
 * a bold, upper-case label. When the user picks a row, the chosen item and its index go back to
 * the element through NotifyItemSelected. The adapter is rebuilt whenever ItemsSource changes.
 */
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Text;
using Android.Widget;
using Google.Android.Material.AppBar;
using Microsoft.Maui;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Compatibility.Platform.Android.AppCompat;
using Microsoft.Maui.Controls.Platform;
using Microsoft.Maui.Controls.Platform.Compatibility;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Handlers;
using Microsoft.Maui.Platform;
using DALSALIN.MAUI;
using static Android.Provider.ContactsContract.CommonDataKinds;
using static Microsoft.Maui.ApplicationModel.Permissions;
using AndroidColor = Android.Graphics.Color; 
using View = Android.Views.View;
using ViewGroup = Android.Views.ViewGroup;

namespace DALSALIN.MAUI
{
    [Obsolete]
    public class CustomPickerWithImageRenderer : ViewRenderer<Picker, Spinner>
    {        
        /// <summary>
        /// Created once in the constructor and reused across element changes, so handlers must be
        /// detached from the old element.
        /// </summary>
        private Spinner _spinner;
        private Context _context;

        public CustomPickerWithImageRenderer(Context context) : base(context)
        {
            _spinner = new Spinner(context);            
            this._context = context;            
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Picker> e)
        {
            base.OnElementChanged(e);

            if (e.OldElement != null)
            {
                // Removing the handler first keeps a reused spinner from firing selection twice.
                _spinner.ItemSelected -= SpinnerOnItemSelected;
            }

            if (e.NewElement != null)
            {
                _spinner.Adapter = new PickerSource(this._context, e.NewElement as CustomPickerWithImage);
                _spinner.ItemSelected += SpinnerOnItemSelected;
            }

            SetNativeControl(_spinner);
        }

        /// <summary>
        /// The spinner position indexes CustomItemSource in the same order the adapter used to
        /// build its rows.
        /// </summary>
        private void SpinnerOnItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            ((CustomPickerWithImage)Element).NotifyItemSelected(((CustomPickerWithImage)Element).CustomItemSource.ToList()[e.Position], e.Position);             
        }

        protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            // The adapter is rebuilt when the base Picker's ItemsSource changes, and a new adapter
            // reads CustomItemSource afresh.
            if (e.PropertyName == Picker.ItemsSourceProperty.PropertyName)
            {
               Control.Adapter = new PickerSource(this._context, Element as CustomPickerWithImage);
            }
        }
    }

    public class PickerSource : BaseAdapter
    {
        Context _context;
        CustomPickerWithImage _spinner;

        public PickerSource(Context context, CustomPickerWithImage spinner)
        {
            this._context = context;
            this._spinner = spinner;
        }

        public override int Count
        {
            get
            {
                // A null source counts as zero rows, so the spinner shows nothing.
                return _spinner.CustomItemSource?.Count ?? 0;
            }
        }
        /// <summary>
        /// The C# string is converted to a Java string object for the adapter.
        /// </summary>
        public override Java.Lang.Object GetItem(int position)
        {
            return _spinner.CustomItemSource?[position].Text;
        }
        public override long GetItemId(int position)
        {
            return position;
        }

        /// <summary>
        /// Dropdown rows are built new on every call. A recycled convertView only changes how the
        /// image's layout parameters are set.
        /// </summary>
        public override View GetDropDownView(int position, View convertView, ViewGroup parent)
        {
            return GetCustomView(position, convertView, parent);
        }

        private View GetCustomView(int position, Java.Interop.IJavaPeerable convertView, ViewGroup parent)
        {
          var items = _spinner;
            var label = new TextView(this._context);
            label.Text = items.CustomItemSource[position].Text;
            label.SetPadding(0, 10, 10, 0);
            label.SetMaxLines(1);
            label.SetAllCaps(true);
            label.Ellipsize = TextUtils.TruncateAt.End;
            label.SetTextSize(Android.Util.ComplexUnitType.Dip, 16);

            LinearLayout container = new LinearLayout(this._context);

            LinearLayout.LayoutParams containerParams = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, 120, 1);
            containerParams.SetMargins(10, 10, 30, 0); // Left, Top, Right, Bottom
            container.LayoutParameters = containerParams;
            container.SetPadding(10, 10, 0, 0);


            LinearLayout.LayoutParams paramsLabel = new LinearLayout.LayoutParams(700, 50);
            LinearLayout.LayoutParams row1Param = new LinearLayout.LayoutParams(60, 60);

            ImageView image = new ImageView(this._context);
            image.SetPadding(10, 20, 0, 0);
            // Sets the image's layout parameters only when no recycled view was passed. AddView
            // then replaces them with row1Param.
            if (convertView == null)
            {
                image.LayoutParameters = new AppBarLayout.LayoutParams(60, 60);
                image.RequestLayout();
                image.SetScaleType(ImageView.ScaleType.FitXy);
            }
            if (this._context != null)
            {
                Resources res = this._context.Resources;
                // Image names such as "name.png" lose their extension and are lower-cased to match
                // a drawable resource name; a name without a dot is used whole.
                var extensionLength = items.CustomItemSource[position].Image.LastIndexOf('.');
                // For example, "Outage.PNG" has its last dot at index 6, so the resource name is
                // "outage".
                var extension = extensionLength >= 0 ? items.CustomItemSource[position].Image.ToLower().Substring(0, extensionLength) : items.CustomItemSource[position].Image.ToLower();

                if (_context.Resources != null)
                {
                    // GetIdentifier returns 0 when no drawable has that name, and the image is
                    // then left empty.
                    int resourceId = _context.Resources.GetIdentifier(extension, "drawable", this._context.PackageName);

                    if (res != null && resourceId != 0)
                    {
                        Drawable drawable = res.GetDrawable(resourceId, this._context?.Theme);
                        image.SetImageDrawable(drawable);
                    }
                }
            }

            paramsLabel.Weight = 1;
            row1Param.Weight = 1;
            label.LayoutParameters = paramsLabel;

            label.SetTypeface(null, Android.Graphics.TypefaceStyle.Bold);
            if (label.LayoutParameters != null)
            {
                // The label's layout parameters are the same object as paramsLabel, so paramsLabel
                // itself becomes 700 by 150 instead of 700 by 50.
                label.LayoutParameters.Height = 150;
                label.LayoutParameters.Width = 700;
            }

            label.LayoutParameters = paramsLabel;

            container.AddView(image, row1Param);
            container.AddView(label, paramsLabel);
            return container;
        }

        /// <summary>
        /// The closed spinner shows a plain text label, black in a light or unspecified theme and
        /// white otherwise.
        /// </summary>
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var items = _spinner;            
            var label = new TextView(this._context);
            label.Text = items.CustomItemSource[position].Text;
            label.SetPadding(10, 70, 0, 0);
            label.SetMinLines(1);
            label.SetTextSize(Android.Util.ComplexUnitType.Dip, 18);
            LinearLayout container = new LinearLayout(this._context);
            container.SetPadding(80, 100, 0, 0);

            LinearLayout.LayoutParams paramsLabel = new LinearLayout.LayoutParams(500, 50);
            label.LayoutParameters = paramsLabel;
            if ((Microsoft.Maui.Controls.Application.Current.RequestedTheme == AppTheme.Light) || (Microsoft.Maui.Controls.Application.Current.RequestedTheme == AppTheme.Unspecified))
            {
                label.SetTextColor(Android.Graphics.Color.Black);
            }
            else
            {
                label.SetTextColor(Android.Graphics.Color.White);
            }
            if (label.LayoutParameters != null) {
                // This changes paramsLabel itself, so the returned label is 700 by 250.
                label.LayoutParameters.Height = 250;
                label.LayoutParameters.Width = 700;
            }

            label.LayoutParameters = paramsLabel;
            container.AddView(label, paramsLabel);
            // Removing the label leaves it without a parent. Android refuses to add a view that
            // already has a parent to another view group, such as the spinner.
            container.RemoveView(label);
            return label;
        }
    }
}
