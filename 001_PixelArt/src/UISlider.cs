/*
 * Makes a horizontal slider from a TouchScript drag: each drag moves the gesture's object along
 * the line sprite, clamps it to the line's width and raises the event with the position as a 0–1
 * fraction.
 */
using TouchScript.Gestures;
using UnityEngine;

public class UISlider : MonoBehaviour
{
    [SerializeField] private tk2dSlicedSprite _line;
    [SerializeField] private tk2dSprite _handle;
    [SerializeField] private TransformGesture _gesture;
    
    [SerializeField] private UnityFloatEvent _onValueChanged;
    
    private bool _active = true;
    public UnityFloatEvent OnValueChanged => _onValueChanged;
    public float value
    {
        // Local x over line width, so x 50 on a 200-wide line reads 0.25.
        get => _gesture.transform.localPosition.x/_line.dimensions.x;
        set => _gesture.transform.localPosition = Vector3.right * _line.dimensions.x * Mathf.Clamp01(value);
    }

    public bool active { get => _active; set => _active = value; }

    private void Start()
    {
        _gesture.Transformed += (sender, args) =>
        {
            OnTransformed();
        };
    }
    private void OnTransformed()
    {
        if (_active)
        {
            var cam = Game.Instance.DialogCamera;
            // Keeps only the touch's world x.
            _gesture.transform.position = Vector3.right * cam.ScreenToWorldPoint(_gesture.ScreenPosition).x;
            // The following clamp then holds it within the line in local space.
            _gesture.transform.localPosition = Vector3.right *
                                               Mathf.Clamp(_gesture.transform.localPosition.x, 0, _line.dimensions.x) + Vector3.back;
            _onValueChanged.Invoke(value);
        }
    }
}
