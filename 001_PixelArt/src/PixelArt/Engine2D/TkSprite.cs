namespace PixelArt.Engine2D
{
    /// <summary>
    /// The 2D Toolkit sprite under the game's name.
    /// </summary>
    public class TkSprite : tk2dSprite
    {
    }
}
