/*
 * Extends the toolkit button with an optional centred text label that is shown and hidden together
 * with the button.
 */
using UnityEngine;

public class UIButtonWithText : UIButton
{
    private UITextInstance text;

    //////////////////////////////////////////////
    // constructor
    /////////////////////////////////////////////
    public UIButtonWithText(UIToolkit manager, Rect frame, int depth, UIUVRect uvFrame, UIUVRect highlightedUVframe)
        : base(manager, frame, depth, uvFrame, highlightedUVframe) { }


    //////////////////////////////////////////////////////////////////////////////////
    // a convenience method to quickly create a button from assets in the manager
    // The button will be identical size as the textures provided
    //////////////////////////////////////////////////////////////////////////////////
    public static UIButtonWithText createWithText(string filename, string highlightedFilename, int xPos, int yPos)
    {
        // Both textures come from the first toolkit. The frame takes the up texture's size, while
        // the highlighted texture only supplies its UV rectangle, and depth is always 1.
        var info = UI.firstToolkit.textureInfoForFilename(filename);
        var frame = new Rect(xPos, yPos, info.frame.width, info.frame.height);

        var highlightedInfo = UI.firstToolkit.textureInfoForFilename(highlightedFilename);
        return new UIButtonWithText(UI.firstToolkit, frame, 1, info.uvRect, highlightedInfo.uvRect);
    }

    public void SetText(UIText font, string label)
    {
        // Nothing is created for an empty label or a null font, which keeps buttons made with null
        // and an empty string image-only.
        if (label.Length > 0 && font != null)
        {
            text = font.addTextInstance(label, 0f, 0f, 1f, -1, Color.white, UITextAlignMode.Center,
                UITextVerticalAlignMode.Middle);
            text.parentUIObject = this;
            text.positionCenter();
        }
    }

    public void SetVisible(bool visible)
    {
        this.hidden = !visible;

        // Text is null when no label was set, and then only the button itself is toggled.
        if(text != null)
            text.hidden = !visible;
    }
}
