/*
 * A Frame that waits half a second after it is built, then springs its Scale up to its current
 * value over one second.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace SELRIREN.Controls
{
    public class AnimFrame : Frame
    {
        public AnimFrame()
        {
            anim();
        }

        private async Task anim()
        {
            await Task.Delay(500);
            // Starts 0.5 below Scale, so at the default Scale of 1 it grows from 0.5 to 1.
            var myanim = new Animation(d => Scale = d, Scale - 0.5, Scale, Easing.SpringOut);
            myanim.Commit(this, "Loop", 16, 1000);
        }
    }
}
