/*
 * A label whose font family is set to the helpers' bold font when it is constructed.
 */
using Xamarin.Forms;

namespace SELRIREN.Controls
{
    public class TypeLabel : Label
    {
        public TypeLabel()
        {
            FontFamily = Helpers.FontFamilyType.FontName_Bold;
        }
    }
}
