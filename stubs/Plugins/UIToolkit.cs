// Small working replacement of the sprite UI toolkit plug-in that the game draws its overlay with.
// Not the plug-in: every texture file is a blank placeholder that keeps its name; the toolkit keeps
// its sprites and texts, runs their tweens, sends the mouse to its buttons and lists what it would
// draw. Positions are screen pixels from the top-left, as the game's layout gives them.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class UI
{
    public static bool isHD;

    /// <summary>The loaded level's first toolkit.</summary>
    public static UIToolkit firstToolkit;
}

public struct UIUVRect
{
    public string file;
}

public struct UITextureInfo
{
    public Rect frame;
    public UIUVRect uvRect;
}

public struct UIEdgeOffsets
{
    public int all;

    public UIEdgeOffsets(int all) { this.all = all; }
}

public static class Easing
{
    public static class Linear
    {
        public static float easeIn(float t) => t;
    }
}

public class UIToolkit : MonoBehaviour
{
    readonly List<UISprite> sprites = new List<UISprite>();
    internal readonly List<UITextInstance> texts = new List<UITextInstance>();
    readonly List<Tween> tweens = new List<Tween>();
    UIButton pressed;
    bool wasDown;

    void Awake()
    {
        if (UI.firstToolkit == null)
        {
            UI.firstToolkit = this;
        }
    }

    void OnDestroy()
    {
        if (UI.firstToolkit == this)
        {
            UI.firstToolkit = null;
        }
    }

    /// <summary>A blank 64 x 64 placeholder for the texture, under its file name.</summary>
    public UITextureInfo textureInfoForFilename(string filename) =>
        new UITextureInfo { frame = new Rect(0, 0, 64, 64), uvRect = new UIUVRect { file = filename } };

    public void addSprite(UISprite sprite)
    {
        sprite.manager = this;
        sprites.Add(sprite);
    }

    /// <summary>Runs a tween from its first value at once, then frame by frame to its last.</summary>
    internal void tween(float duration, Func<float, float> ease, Action<float> apply)
    {
        apply(ease(0));
        tweens.Add(new Tween { duration = duration, ease = ease, apply = apply });
    }

    class Tween
    {
        public float duration, time;
        public Func<float, float> ease;
        public Action<float> apply;
    }

    void Update()
    {
        foreach (var tween in tweens.ToArray())
        {
            tween.time += Time.deltaTime;
            tween.apply(tween.ease(Math.Min(1, tween.time / tween.duration)));
            if (tween.time >= tween.duration)
            {
                tweens.Remove(tween);
            }
        }

        // A press picks the topmost visible button under the mouse; releasing inside it touches it.
        bool down = Input.GetMouseButton(0);
        float x = Input.mousePosition.x, y = Screen.height - Input.mousePosition.y;
        if (down && !wasDown)
        {
            pressed = sprites.OfType<UIButton>().LastOrDefault(b => !b.hidden && b.contains(x, y));
            if (pressed != null) pressed.highlighted = true;
        }
        else if (!down && wasDown && pressed != null)
        {
            var button = pressed;
            pressed = null;
            button.highlighted = false;
            if (!button.hidden && button.contains(x, y))
            {
                button.touchUpInside();
            }
        }
        wasDown = down;
    }

    /// <summary>What the toolkit would draw: each visible sprite by file and frame, then each visible text.</summary>
    public IEnumerable<string> drawList() =>
        sprites.Where(s => !s.hidden).Select(s => s.describe())
            .Concat(texts.Where(t => !t.hidden && t.text != "").Select(t => "text " + t.text));
}

public class UIObject
{
    public bool hidden;
    public Vector3 localPosition;
    public Vector3 localScale = Vector3.one;
    public Vector3 eulerAngles;
    public Color color = Color.white;
    public UIObject parentUIObject;

    /// <summary>Screen position: x to the right, y negative downwards, both from the top-left.</summary>
    internal Vector3 position => parentUIObject == null ? localPosition : parentUIObject.position + localPosition;
}

public class UISprite : UIObject
{
    internal UIToolkit manager;
    internal float width, height;
    readonly UIUVRect uvFrame;
    bool centered;

    public UISprite(Rect frame, int depth, UIUVRect uvFrame)
    {
        localPosition = new Vector3(frame.x, -frame.y, depth);
        width = frame.width;
        height = frame.height;
        this.uvFrame = uvFrame;
    }

    public void setSize(float width, float height)
    {
        this.width = width;
        this.height = height;
    }

    /// <summary>From now on the sprite's position is its centre.</summary>
    public void centerize() => centered = true;

    internal virtual UIUVRect shownFrame => uvFrame;

    internal float left => position.x - (centered ? width / 2 : 0);
    internal float top => -position.y - (centered ? height / 2 : 0);

    internal string describe() => FormattableString.Invariant($"sprite {shownFrame.file} {left:0},{top:0} {width:0}x{height:0}");

    public void alphaFromTo(float duration, float from, float to, Func<float, float> ease) =>
        manager.tween(duration, ease, t => color = new Color(color.r, color.g, color.b, from + (to - from) * t));

    public void scaleFromTo(float duration, Vector3 from, Vector3 to, Func<float, float> ease) =>
        manager.tween(duration, ease, t => localScale = Vector3.Lerp(from, to, t));

    public void positionFromTo(float duration, Vector3 from, Vector3 to, Func<float, float> ease) =>
        manager.tween(duration, ease, t => localPosition = Vector3.Lerp(from, to, t));

    public void colorFromTo(float duration, Color from, Color to, Func<float, float> ease) =>
        manager.tween(duration, ease, t => color = Color.Lerp(from, to, t));
}

public class UIButton : UISprite
{
    public UIEdgeOffsets highlightedTouchOffsets;
    public event Action<UIButton> onTouchUpInside;
    internal bool highlighted;
    readonly UIUVRect highlightedUVframe;

    public UIButton(UIToolkit manager, Rect frame, int depth, UIUVRect uvFrame, UIUVRect highlightedUVframe)
        : base(frame, depth, uvFrame)
    {
        this.highlightedUVframe = highlightedUVframe;
        manager.addSprite(this);
    }

    internal override UIUVRect shownFrame => highlighted ? highlightedUVframe : base.shownFrame;

    /// <summary>Whether a screen point falls in the button, widened by its touch offsets.</summary>
    internal bool contains(float x, float y)
    {
        int more = highlightedTouchOffsets.all;
        return x >= left - more && x < left + width + more && y >= top - more && y < top + height + more;
    }

    internal virtual void touchUpInside() => onTouchUpInside?.Invoke(this);
}

public class UIToggleButton : UIButton
{
    public delegate void UIToggleButtonChanged(UIToggleButton sender, bool selected);

    public event UIToggleButtonChanged onToggle;
    public bool selected;
    readonly UIUVRect selectedUVframe;

    UIToggleButton(UIToolkit manager, Rect frame, UIUVRect uvFrame, UIUVRect selectedUVframe, UIUVRect highlightedUVframe)
        : base(manager, frame, 1, uvFrame, highlightedUVframe)
    {
        this.selectedUVframe = selectedUVframe;
    }

    public static UIToggleButton create(string filename, string selectedFilename, string highlightedFilename, int xPos, int yPos)
    {
        var toolkit = UI.firstToolkit;
        var info = toolkit.textureInfoForFilename(filename);
        return new UIToggleButton(toolkit, new Rect(xPos, yPos, info.frame.width, info.frame.height), info.uvRect,
            toolkit.textureInfoForFilename(selectedFilename).uvRect, toolkit.textureInfoForFilename(highlightedFilename).uvRect);
    }

    internal override UIUVRect shownFrame => highlighted || !selected ? base.shownFrame : selectedUVframe;

    internal override void touchUpInside()
    {
        selected = !selected;
        onToggle?.Invoke(this, selected);
    }
}

public enum UITextAlignMode { Left, Center }

public enum UITextVerticalAlignMode { Top, Middle }

/// <summary>A font: every character advances 20 pixels on a 40 pixel line, at scale 1.</summary>
public class UIText
{
    readonly UIToolkit manager;

    public UIText(UIToolkit manager, string fontName, string textureFilename)
    {
        this.manager = manager;
    }

    public Vector2 sizeForText(string text, float scale) => new Vector2(text.Length * 20 * scale, 40 * scale);

    public UITextInstance addTextInstance(string text, float xPos, float yPos, float scale, int depth, Color color,
        UITextAlignMode alignMode = UITextAlignMode.Left, UITextVerticalAlignMode verticalAlignMode = UITextVerticalAlignMode.Top)
    {
        var instance = new UITextInstance
        {
            font = this, text = text, color = color,
            localPosition = new Vector3(xPos, -yPos, depth), localScale = new Vector3(scale, scale, 1)
        };
        manager.texts.Add(instance);
        return instance;
    }
}

public class UITextInstance : UIObject
{
    public string text;
    public bool autoRefreshPositionOnScaling = true;
    internal UIText font;
}

public static class IPositionablePositioningExtensions
{
    /// <summary>Centres a text in the sprite it hangs from.</summary>
    public static void positionCenter(this UITextInstance text)
    {
        var parent = (UISprite)text.parentUIObject;
        var size = text.font.sizeForText(text.text, text.localScale.x);
        text.localPosition = new Vector3((parent.width - size.x) / 2, -(parent.height - size.y) / 2, text.localPosition.z);
    }
}
