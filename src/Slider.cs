/*
 * Maps a knob's local x position on a 1.3-unit track from -0.65 to 0.65 onto a value between
 * minValue and 1. Update recomputes SliderPercent from the knob each frame, and slide does the
 * reverse by clamping the value and moving the knob.
 */
using UnityEngine;

public class Slider : MonoBehaviour
{
    [SerializeField] private Transform _knob;
    [SerializeField] private TextMesh _labelText;

    private const float _sliderLength = 1.3f;
    private const float _minX = -0.65f;

    private Vector3 _targetPos;

    public float minValue;

    public float SliderPercent { get; private set; }

    public void Setup( float value, string text )
    {
        Vector3 localPos = _knob.localPosition;
		
		// value is a SliderPercent in minValue..1, mapped back onto the track as slide does.
		localPos.x = _minX + (value - minValue) / (1f - minValue) * _sliderLength;
		
        _knob.localPosition = localPos;

        _labelText.text = text;

        float sliderX = _knob.localPosition.x + (_sliderLength * 0.5f);
        // For example, with minValue 0.2 and the knob at x 0, sliderX is 0.65, giving 0.5 * 0.8 +
        // 0.2 = 0.6.
        SliderPercent = ( sliderX / _sliderLength ) * ( 1f - minValue ) + minValue;

    }

	void Update()
	{
		float sliderX = _knob.localPosition.x + (_sliderLength * 0.5f);
        SliderPercent = ( sliderX / _sliderLength ) * ( 1f - minValue ) + minValue;
	}
	
	public void slide(float amount)
	{
		// Adds the amount and clamps the result to minValue..1.
		SliderPercent = amount > 0 ? (SliderPercent + amount > 1f ? 1f : SliderPercent + amount) : (SliderPercent + amount < minValue ? minValue : SliderPercent + amount);
		
		Vector3 localPos = _knob.localPosition;
		
		// Tracing back from 0.6 with minValue 0.2: 1.3 * (0.4 / 0.8) - 0.65 = 0, the track centre.
		localPos.x = _sliderLength * ((SliderPercent - minValue) / (1f - minValue)) + _minX;
		
		_knob.localPosition = localPos;
	}

	public void activate()
	{
		// The label colour is red 255, green 0, blue 90.
		_labelText.color = new Color(1f, 0f, 90f / 255f);
	}

	public void deactivate()
	{
		_labelText.color = Color.yellow;
	}
}
