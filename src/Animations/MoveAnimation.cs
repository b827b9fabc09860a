/*
 * Settings for an in and out move animation: position options, scales defaulting to 0.8 and
 * durations defaulting to DefaultDuration.
 */
using System.Reflection.Emit;
using SELRIREN.Constants.Enums;

namespace SELRIREN.Animations
{
    public class MoveAnimation
    {
        private const uint DefaultDuration = 200;

        public MoveAnimationOptions PositionIn { get; set; }
        
        public MoveAnimationOptions PositionOut { get; set; }

        public double ScaleIn { get; set; } = 0.8;

        public double ScaleOut { get; set; } = 0.8;

        /// <summary>
        /// The unit of both durations is set by whatever reads them.
        /// </summary>
        public uint DurationIn { get; set; } = DefaultDuration;
        
        public uint DurationOut { get; set; } = DefaultDuration;
    }
}
