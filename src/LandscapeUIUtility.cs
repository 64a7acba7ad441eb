/*
 * Static helpers that adapt a layout authored for a 1136 by 640 landscape screen to the device's
 * actual shape. The screen size is read once when the class is first used. Each helper derives
 * either the design-space width at a fixed height of 640 or the design-space height at a fixed
 * width of 1136, then moves an object so it keeps its distance from the chosen edge. The Get
 * variants compute the same position without moving anything.
 */
using UnityEngine;

public class LandscapeUIUtility
{
    public static float _originScreenWidth = 1136;
    public static float _originScreenHeight = 640;
    public static float _defaultRatio = _originScreenHeight / _originScreenWidth;

    /// <summary>
    /// Static initializers run once, so a later resolution or orientation change is not picked up.
    /// _screenRatio is width over height, while _defaultRatio is height over width.
    /// </summary>
    public static float _screenWidth = Screen.width;
    public static float _screenHeight = Screen.height;
    public static float _screenRatio = _screenWidth / _screenHeight;

    #region Resize Camera

    /// <summary>
    /// Screen height divided by 640 decides the case. At or below 1 (for example 1136 by 640)
    /// nothing changes. Above 1 (for example 1920 by 1080, ratio 1.6875) the object is squeezed to
    /// 0.9 in x and the camera's orthographic size is set to 1.1.
    /// </summary>
    public static void SetUICameraSize(Camera uiCamera, GameObject resizeObject)
    {
        double heightRatio = _screenHeight / _originScreenHeight;
        if (heightRatio <= 1)
        {
            return;
        }
        else
        {
            resizeObject.transform.localScale = new Vector3(0.9f, 1f, 1f);
            uiCamera.orthographicSize = 1.1f;
            return;
        }
    }

    #endregion

    /// <summary>
    /// Design-space height when the width is held at 1136; for a 2436 by 1125 screen, 1136 / 2436 ×
    /// 1125 ≈ 524.6, truncated to 524.
    /// </summary>
    public static int GetManualHeight()
    {
        return (int)((_originScreenWidth / _screenWidth) * _screenHeight);
    }

    public enum AlignmentType
    {
        Alignment_None,
        Alignment_Left,
        Alignment_Right,
        Alignment_Top,
        Alignment_Bottom,
    }

    #region SetLandscapeUIAlignment

    /// <summary>
    /// Holds the height at 640 and widens the frame to _newWidth, then keeps the object's distance
    /// from the left or right design edge. Example: 2436 by 1125 gives _newWidth ≈ 1385.8, and an
    /// object at x −500, 68 units from the left edge at −568, moves to about −692.9 + 68 = −624.9.
    /// Top and Bottom are ignored here.
    /// </summary>
    public static void SetLandScapeUIAlignment (GameObject uiObject, AlignmentType type)
    {
        float _newWidth = _screenWidth * _originScreenHeight / _screenHeight;
        float _currentPos = uiObject.transform.localPosition.x;
        switch (type)
        {
            case AlignmentType.Alignment_Left:
                float moveDistance = -_originScreenWidth * 0.5f - _currentPos;
                uiObject.transform.localPosition = new Vector3(-_newWidth/2 - moveDistance, uiObject.transform.localPosition.y, uiObject.transform.localPosition.z);
                break;
            case AlignmentType.Alignment_Right:
                moveDistance = _originScreenWidth * 0.5f - _currentPos;
                uiObject.transform.localPosition = new Vector3(_newWidth/2 - moveDistance, uiObject.transform.localPosition.y, uiObject.transform.localPosition.z);
                break;
            case AlignmentType.Alignment_None:
                break;
        }
    }

    /// <summary>
    /// Same arithmetic as SetLandScapeUIAlignment, applied to a copy; types other than Left and
    /// Right return the position unchanged.
    /// </summary>
    public static Vector3 GetConvertedPosition(Vector3 position, AlignmentType type)
    {
        float _newWidth = _screenWidth * _originScreenHeight / _screenHeight;
        float _currentPos = position.x;
        if (type == AlignmentType.Alignment_Left)
        {
            float moveDistance = -_originScreenWidth * 0.5f - _currentPos;
            return new Vector3(-_newWidth / 2 - moveDistance, position.y, position.z);
        }
        else if (type == AlignmentType.Alignment_Right)
        {
            float moveDistance = _originScreenWidth * 0.5f - _currentPos;
            return new Vector3(_newWidth / 2 - moveDistance, position.y, position.z);
        }
        return position;
    }
    #endregion

    #region Set_IMAX_UIAlignment

    /// <summary>
    /// Holds the width at 1136 and uses half the resulting height as the top edge, keeping the
    /// object's distance from the top or bottom design edge. Example: 2048 by 1536 gives a
    /// half-height of 1136 / 2048 × 1536 × 0.5 = 426, so an object at y 300, 20 below the top edge
    /// at 320, moves to 406. Left and Right leave it in place.
    /// </summary>
    public static void Set_IMAX_UIAlignment(GameObject uiObject, AlignmentType type)
    {
        float _newHeight = (_originScreenWidth / _screenWidth) * _screenHeight * 0.5f;
        float _currentPos = uiObject.transform.localPosition.y;
        switch (type)
        {
            case AlignmentType.Alignment_Top:
                float moveDistance = _originScreenHeight * 0.5f - _currentPos;
                uiObject.transform.localPosition = new Vector3(uiObject.transform.localPosition.x, _newHeight - moveDistance, uiObject.transform.localPosition.z);
                break;
            case AlignmentType.Alignment_Bottom:
                moveDistance = -_originScreenHeight * 0.5f - _currentPos;
                uiObject.transform.localPosition = new Vector3(uiObject.transform.localPosition.x, -_newHeight - moveDistance, uiObject.transform.localPosition.z);
                break;
        }

    }

    /// <summary>
    /// Mirrors Set_IMAX_UIAlignment without moving anything; any type other than Top or Bottom
    /// yields Vector3.zero rather than the input.
    /// </summary>
    public static Vector3 GetConvertedIMaxPosition(Vector3 position, AlignmentType type)
    {
        float _newHeight = (_originScreenWidth / _screenWidth) * _screenHeight * 0.5f;
        float _currentPos = position.y;
        switch (type)
        {
            case AlignmentType.Alignment_Top:
                float moveDistance = _originScreenHeight * 0.5f - _currentPos;
                return new Vector3(position.x, _newHeight - moveDistance, position.z);
            case AlignmentType.Alignment_Bottom:
                moveDistance = -_originScreenHeight * 0.5f - _currentPos;
                return new Vector3(position.x, -_newHeight - moveDistance, position.z);
        }
        return Vector3.zero;
    }

    #endregion
}
