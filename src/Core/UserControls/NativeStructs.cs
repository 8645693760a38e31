/*
 * Two plain value types of 32-bit integers: an X/Y point and a four-edge rectangle.
 */
using System;

namespace Core.UserControls
{
    internal struct POINT
    {
        public Int32 X;
        public Int32 Y;
    }

    internal struct RECT
    {
        public Int32 left;
        public Int32 top;
        public Int32 right;
        public Int32 bottom;
    }
}
