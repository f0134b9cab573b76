/*
 * Holds a color as four float channels; the three-argument constructor makes it fully opaque by
 * setting alpha to 1.
 */
namespace Shared
{
    public struct Color4
    {
        public float a;
        public float r;
        public float g;
        public float b;

        public Color4(float _r, float _g, float _b)
        {
            r = _r;
            g = _g;
            b = _b;
            a = 1.0f;
        }
        public Color4(float _r, float _g, float _b, float _a)
        {
            r = _r;
            g = _g;
            b = _b;
            a = _a;
        }
    }
}
