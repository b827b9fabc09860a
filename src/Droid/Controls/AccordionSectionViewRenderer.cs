/*
 * Android renderer for the accordion section control: each time Forms attaches a new element, it
 * casts that element to AccordionSectionView and asks it to render itself. A null element, or one
 * of another type, is skipped.
 */
using SELRIREN.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(AccordionSectionView), typeof(SELRIREN.Droid.Controls.AccordionSectionViewRenderer))]

namespace SELRIREN.Droid.Controls
{
	public class AccordionSectionViewRenderer : VisualElementRenderer<StackLayout>
	{
		public AccordionSectionViewRenderer(Android.Content.Context context) : base(context)
		{		}

		protected override void OnElementChanged(ElementChangedEventArgs<StackLayout> e)
		{
			base.OnElementChanged(e);

			

			var view = e.NewElement as AccordionSectionView;

			view?.Render();
		}
	}
}
