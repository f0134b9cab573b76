/*
 * Plain data for one item's body style: three-element float arrays of scale per body part, plus
 * lower and upper bounds for camera position and rotation.
 */
using UnityEngine;

namespace Shared
{
    public class BodyStyle
    {
        public int item_index;

        public float[] scale_body = new float[3];
        public float[] scale_head = new float[3];
        public float[] scale_breast = new float[3];
        public float[] scale_arm = new float[3];
        public float[] scale_leg = new float[3];
        public float[] scale_shoulder = new float[3];

        /// <summary>
        /// Every array starts as three zeros, and nothing in this class fills them.
        /// </summary>
        public float[] camera_position_min = new float[3];
        public float[] camera_position_max = new float[3];

        public float[] camera_rotation_min = new float[3];
        public float[] camera_rotation_max = new float[3];

        public BodyStyle()
        {
        }

    }

}
