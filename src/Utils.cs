/*
 * Scales positions and sizes from an 800x480 layout to the current screen when building sprites
 * and buttons, and draws debug crosses.
 */
using UnityEngine;

public class Utils 
{
    public static void drawDebugPoint(Vector3 point, float size = 0.05f)
    {
        drawDebugPoint(point, Color.white, size);
    }

    /// <summary>
    /// Draws three lines of length 2*size through the point, one along each axis, shown in the
    /// Scene view.
    /// </summary>
    public static void drawDebugPoint(Vector3 point, Color color, float size = 0.05f)
    {
        Vector3 min = new Vector3();
        Vector3 max = new Vector3();

        min.x = point.x - size;
        min.y = point.y;
        min.z = point.z;
        max.x = point.x + size;
        max.y = point.y;
        max.z = point.z;
        Debug.DrawLine(min, max, color);

        min.x = point.x;
        min.y = point.y - size;
        min.z = point.z;
        max.x = point.x;
        max.y = point.y + size;
        max.z = point.z;
        Debug.DrawLine(min, max, color);

        min.x = point.x;
        min.y = point.y;
        min.z = point.z - size;
        max.x = point.x;
        max.y = point.y;
        max.z = point.z + size;
        Debug.DrawLine(min, max, color);
    }

    public static UIToggleButton CreateToggleButton(string fileName, string selectedFilename, string highlightedFilename, int x, int y, float w, float h, UIToggleButton.UIToggleButtonChanged toggleEvent)
    {
        // Example: on a 1280x720 screen, x 600 becomes 600*1280/800 = 960 and y 380 becomes
        // 380*720/480 = 570; the int casts drop any fraction.
        x = (int)(x * Screen.width / 800f);
        y = (int)(y * Screen.height / 480f);
        w = w * Screen.width / 800f;
        h = h * Screen.height / 480f;

        var sprite = UIToggleButton.create(fileName, selectedFilename, highlightedFilename, x, y);
        sprite.setSize(w, h);
        // The offsets are zero whatever the screen size.
        sprite.highlightedTouchOffsets = new UIEdgeOffsets((int)(0 * Screen.width / 800f));
        sprite.onToggle += toggleEvent;
        return sprite;
    }

    public static UIButtonWithText CreateButton(string upTexture, string downTexture, int x, int y, float w, float h, UIText font, string label, System.Action<UIButton> touchUpEvent)
    {
        x = (int)(x * Screen.width / 800f);
        y = (int)(y * Screen.height / 480f);
        w = w * Screen.width / 800f;
        h = h * Screen.height / 480f;

        var button = UIButtonWithText.createWithText(upTexture, downTexture, x, y);
        // The size is set after creation because createWithText sizes the button to its texture.
        button.setSize(w, h);
        button.highlightedTouchOffsets = new UIEdgeOffsets((int)(0 * Screen.width / 800f));
        button.onTouchUpInside += touchUpEvent;
        button.SetText(font, label);
        return button;
    }

    public static UISprite CreateSprite(string texture, int x, int y, int w, int h, int depth, UIToolkit toolkit = null)
    {
        if (toolkit == null)
            toolkit = UI.firstToolkit;

        x = (int)(x * Screen.width / 800f);
        y = (int)(y * Screen.height / 480f);
        // Unlike the button helpers, width and height are truncated to whole pixels here.
        w = (int)(w * Screen.width / 800f);
        h = (int)(h * Screen.height / 480f);

        var sprite = new UISprite(new Rect(x, y, w, h), depth, toolkit.textureInfoForFilename(texture).uvRect);
        toolkit.addSprite(sprite);
        return sprite;
    }

    public static Vector3 ConvertScreenPos(float x, float y, float z)
    {
        // Same scaling without truncation, used for animation points; z passes through unchanged.
        return new Vector3(x * Screen.width / 800f, y * Screen.height / 480f, z);
    }

    public static float GetTextScale()
    {
        // Uses the width ratio only, e.g. 1.6 on a 1280-wide screen; height is ignored.
        return (Screen.width / 800f);
    }
}
