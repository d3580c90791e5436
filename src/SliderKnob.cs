/*
 * Lets the mouse drag this knob along x only, keeping the grab offset so the knob does not jump to
 * the cursor. Each frame the local x is clamped to -0.65..0.65, the same track range Slider uses.
 */
using UnityEngine;

public class SliderKnob : MonoBehaviour
{

    private const float _maxX = 0.65f;
    private const float _minX = -0.65f;
    private Vector3 _screenPoint;
    private Vector3 _offset;
    
    void OnMouseDown()
    {
        _screenPoint = Camera.main.WorldToScreenPoint(transform.position);
        // The depth of the knob's screen point is reused so that the mouse maps back onto the
        // knob's plane.
        _offset =  transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, _screenPoint.z));
    }

    void OnMouseDrag()
    {
        Vector3 curScreenPoint = new Vector3(Input.mousePosition.x, Input.mousePosition.y, _screenPoint.z);
        Vector3 curPosition = Camera.main.ScreenToWorldPoint(curScreenPoint) + _offset;
        transform.position = new Vector3(curPosition.x, transform.position.y, transform.position.z);
    }

    void Update()
    {
        // Clamping happens in Update rather than during the drag, so within a frame the knob can
        // sit briefly past an end.
        Vector3 localPos = transform.localPosition;

        if (localPos.x > _maxX)
        {
            localPos.x = _maxX;
        }

        if (localPos.x < _minX)
        {
            localPos.x = _minX;
        }

        transform.localPosition = localPos;
    }
}
