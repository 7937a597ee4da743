namespace PixelArt.Gameplay
{
    /// <summary>
    /// The premium offer at first start, shown under its own name: its close button shows late.
    /// </summary>
    public class FirstPremiumDialog : PremiumDialog
    {
    }

    /// <summary>
    /// The premium offer at a later start, shown under its own name.
    /// </summary>
    public class ForcePremiumDialog : PremiumDialog
    {
    }
}
