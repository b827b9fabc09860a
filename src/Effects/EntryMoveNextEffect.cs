/*
 * Routing effect bound to the platform effect registered under that name.
 */
using Xamarin.Forms;

namespace SELRIREN.Effects
{
    public class EntryMoveNextEffect : RoutingEffect
    {
        public EntryMoveNextEffect() : base("NMCMOBAPP.Effects.EntryMoveNextEffect")
        {
        }
    }
}
