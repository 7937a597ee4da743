/*
 * Sets the splash logo sprite and sets the title text to the app's product name after the base
 * screen start.
 */
using Hive;
using UnityEngine;
using PixelArt;

public class SplashScreen : SceneScreen
{
    [SerializeField]
    tk2dSprite _logo;

    [SerializeField]
    TextLabel _title;

    protected override void Start()
    {
        base.Start();

        _logo.SetSprite("pb_title_icon");
        _title.Text = AppProfile.Instance.ProductName;
    }
}
