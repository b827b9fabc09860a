/*
 * A StackLayout subclass whose constructor only calls the base constructor.
 */
using Xamarin.Forms;

namespace SELRIREN.Controls
{
    public class EStackLayout : StackLayout
    {
        public EStackLayout() : base()
        {
            
        }
    }
 
}
