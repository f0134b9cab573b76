/*
 * Takes the target width and height from m_baseWidget's local size before the inherited camera
 * fitting runs; Start does nothing when no widget is set.
 */
using UnityEngine;

public class CameraRectChange_BaseWidget : CameraRectChange {

    public UIWidget m_baseWidget;

    void Start () {
        if (m_baseWidget != null) {
            InitCameraRectChange();
        }
     }

	protected override void InitCameraRectChange () {
        m_width = m_baseWidget.localSize.x;
        m_height = m_baseWidget.localSize.y;
        base.InitCameraRectChange();
    }
}
