/*
 * Adapts a camera to the target resolution in m_width and m_height. On Start it picks the camera,
 * falling back to one on the same object. It then resizes the viewport rect of a perspective
 * camera, or rescales orthographicSize of an orthographic one, both by the ratio of screen aspect
 * to target aspect.
 */
using UnityEngine;

public class CameraRectChange : MonoBehaviour {

	public Camera m_camera;

	public float m_width = 800;
	public float m_height = 480;

    void Start () {
        InitCameraRectChange();
    }
    

	protected virtual void InitCameraRectChange () {

        if (m_camera == null) {

            Camera cam = gameObject.GetComponent<Camera>();

            if (cam != null) {
                m_camera = cam;
            } else {
                return;
            }
        }

        if (!m_camera.orthographic) {

            UpdateCameraRect(m_camera, m_width, m_height);
            
        } else {

            UpdateCameraSize(m_camera, m_camera.orthographicSize, m_width, m_height);

        }
    }

    public void UpdateCameraRect(Camera camera, float width, float height) {

        if (camera == null) {
            return;
        }

        float initScreenAspect = (float)Screen.width / Screen.height;
        float targetAspect = width / height;
        // Ratio of screen aspect to target aspect: a 1280x720 screen against 800x480 gives 1.778 /
        // 1.667, about 1.067.
        float scaleRatio = initScreenAspect / targetAspect;

        if (scaleRatio > 1f) {

            Rect rect = camera.rect;
            rect.width = 1f;
            rect.height = scaleRatio;
            rect.x = 0f;
            // The dimension set to the ratio is centred by offsetting it by half its difference
            // from 1, giving y = -0.033 for a ratio of 1.067.
            rect.y = (1.0f - scaleRatio) / 2f;

            camera.rect = rect;

        } else {

            float aspect = 1 / scaleRatio;

            Rect rect = camera.rect;
            rect.width = aspect;
            rect.height = 1f;
            rect.x = (1.0f - aspect) / 2f;
            rect.y = 0f;

            camera.rect = rect;
        }
    }

    public void UpdateCameraSize(Camera camera, float orthographicSize, float width, float height) {

        if (camera == null) {
            return;
        }

        float initScreenAspect = (float)Screen.width / Screen.height;
        float targetAspect = width / height;
        float scaleRatio = initScreenAspect / targetAspect;

        // Dividing by the ratio shrinks the size on wider screens, so 5 / 1.067 becomes about
        // 4.69.
        camera.orthographicSize = orthographicSize / scaleRatio;
    }
}
