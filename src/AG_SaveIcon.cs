/*
 * Shows a spinning save indicator while the local or cloud save manager reports busy, or while
 * forceOn is set. Update keeps a two-state toggle: a hidden icon turns opaque and starts rotating
 * once either manager is busy, and a rotating icon turns transparent again once both are idle.
 * Each frame it is placed at screenPos, read as viewport coordinates of the main camera; the
 * camera is fetched again on every level load.
 */
using UnityEngine;

public class AG_SaveIcon : MonoBehaviour {

    public Vector2 screenPos;
    
    public Camera m_mainMenuCamera;
    public float m_rotationSpeed = 5f;
    
    private bool m_rotateIcon = false;

    public float m_iconFadeTime = 0.5f;
    private float m_iconFadeTimer = 0f;

    public bool forceOn = false;

    // Use this for initialization
    void Start () {

        m_mainMenuCamera = Camera.main;
        _setColor(0f);

        screenPos = new Vector2(0.975f, 0.95f);
	
	}

    void OnLevelWasLoaded(int level)
    {
        m_mainMenuCamera = Camera.main;
    }
	
	// Update is called once per frame
	void Update () {

        if (forceOn)
        {
            m_rotateIcon = true;
            _setColor(1f);
        }
        else if (!m_rotateIcon)
        {
            if (LocalSaveLoadManager.GetInstance().IsBusy() || CloudSaveManager.GetInstance().IsBusy())
            {
                m_rotateIcon = true;
                _setColor(1f);
            }
        }
        else if (!LocalSaveLoadManager.GetInstance().IsBusy() && !CloudSaveManager.GetInstance().IsBusy())
        {
            m_rotateIcon = false;
            _setColor(0f);
        }

        if (m_rotateIcon)
        {
            // The turn per frame is frame time × 100 × m_rotationSpeed, so 0.02 × 100 × 5 gives 10
            // degrees.
            transform.Rotate(Vector3.back, TimeController.unscaledDeltaTime * 100f * m_rotationSpeed);
        }

        transform.position = m_mainMenuCamera.ViewportToWorldPoint(screenPos);
        transform.position = new Vector3(transform.position.x, transform.position.y, -1f); // z = -1f

	}

    void _setColor(float alphaValue)
    {
        GetComponent<Renderer>().material.SetColor("_Color", new Color(GetComponent<Renderer>().material.color.r, GetComponent<Renderer>().material.color.g, GetComponent<Renderer>().material.color.b, alphaValue));
    }
}
