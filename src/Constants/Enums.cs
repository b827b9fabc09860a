namespace SELRIREN.Constants.Enums
{
    /// <summary>
    /// Where a popup page slides in from and out to.
    /// </summary>
    public enum MoveAnimationOptions
    {
        Center,
        Bottom
    }
}
