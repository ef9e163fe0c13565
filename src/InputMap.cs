/*
 * Turns a single touch or the left mouse button into one selector shared through static fields,
 * with down, pressed and released flags and the pointer's movement since the last frame.
 */
using UnityEngine;

public class InputMap : MonoBehaviour
{
	static bool _lastSelectorDown;
	static bool _selectorDown, _selectorPressed, _selectorReleased;

    public static bool selectorDown { get { return _selectorDown; } }
    public static bool selectorPressed { get { return _selectorPressed; } }
    public static bool selectorReleased { get { return _selectorReleased; } }
    public static Vector2 selectorPos;
    public static Vector2 mouseRelativePos;

    // Use this for initialization
	void Start ()
    {
		_selectorDown = _lastSelectorDown = _selectorPressed = _selectorReleased = false;
	}

    // Update is called once per frame
    void Update()
    {
        // Pressed and released hold only in the frame the state changes: down on frames 5 to 8
        // gives pressed on 5 and released on 9.
        _selectorPressed = _selectorReleased = false;

        // Exactly one touch counts; two fingers without the mouse button read as up.
        if ((Input.touchCount == 1) || Input.GetMouseButton(0))
        {
            _selectorDown = true;
            if (!_lastSelectorDown)
                _selectorPressed = true;
        }
        else
        {
            _selectorDown = false;
            if (_lastSelectorDown)
                _selectorReleased = true;
        }

        if (_selectorDown)
        {
            // The delta is taken before selectorPos moves, so on a press frame it is measured from
            // where the last hold ended.
            mouseRelativePos.x = Input.mousePosition.x - selectorPos.x;
            mouseRelativePos.y = Input.mousePosition.y - selectorPos.y;
            selectorPos = Input.mousePosition;
        }

        _lastSelectorDown = _selectorDown;
    }
}
