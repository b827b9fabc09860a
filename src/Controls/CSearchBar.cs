/*
 * A SearchBar subclass that adds no behavior beyond the base control.
 */
using Xamarin.Forms;

namespace SELRIREN.Controls
{
    public class CSearchBar : SearchBar
    {
        public CSearchBar()
        {
        }
    }
}
