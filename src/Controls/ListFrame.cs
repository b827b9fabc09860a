/*
 * A Frame that, as soon as it is built, springs its Scale from 0.5 below its current value back up
 * over one second.
 */
using System.Threading.Tasks;
using Xamarin.Forms;

namespace SELRIREN.Controls
{
    public class ListFrame : Frame
    {
        public ListFrame()
        {
            anim();
        }

        private async Task anim()
        {
            var myanim = new Animation(d => Scale = d, Scale - 0.5, Scale, Easing.SpringOut);
            myanim.Commit(this, "Loop", 16, 1000);
        }
    }
}
