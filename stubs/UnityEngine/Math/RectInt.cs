// Stand-in for Unity's UnityEngine.RectInt (the engine cannot be had here).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using Newtonsoft.Json;

namespace UnityEngine
{
    [Serializable]
    public struct RectInt : IEquatable<RectInt>, IFormattable
    {
        int m_XMin;
        int m_YMin;
        int m_Width;
        int m_Height;

        public RectInt(int xMin, int yMin, int width, int height)
        {
            m_XMin = xMin;
            m_YMin = yMin;
            m_Width = width;
            m_Height = height;
        }

        public RectInt(Vector2Int position, Vector2Int size)
            : this(position.x, position.y, size.x, size.y)
        {
        }

        public int x
        {
            get => m_XMin;
            set => m_XMin = value;
        }

        public int y
        {
            get => m_YMin;
            set => m_YMin = value;
        }

        public int width
        {
            get => m_Width;
            set => m_Width = value;
        }

        public int height
        {
            get => m_Height;
            set => m_Height = value;
        }

        [JsonIgnore]
        public Vector2 center => new Vector2(x + m_Width / 2f, y + m_Height / 2f);

        [JsonIgnore]
        public Vector2Int position
        {
            get => new Vector2Int(m_XMin, m_YMin);
            set
            {
                m_XMin = value.x;
                m_YMin = value.y;
            }
        }

        [JsonIgnore]
        public Vector2Int size
        {
            get => new Vector2Int(m_Width, m_Height);
            set
            {
                m_Width = value.x;
                m_Height = value.y;
            }
        }

        [JsonIgnore]
        public Vector2Int min
        {
            get => new Vector2Int(xMin, yMin);
            set
            {
                xMin = value.x;
                yMin = value.y;
            }
        }

        [JsonIgnore]
        public Vector2Int max
        {
            get => new Vector2Int(xMax, yMax);
            set
            {
                xMax = value.x;
                yMax = value.y;
            }
        }

        [JsonIgnore]
        public int xMin
        {
            get => Math.Min(m_XMin, m_XMin + m_Width);
            set
            {
                int oldMax = xMax;
                m_XMin = value;
                m_Width = oldMax - m_XMin;
            }
        }

        [JsonIgnore]
        public int yMin
        {
            get => Math.Min(m_YMin, m_YMin + m_Height);
            set
            {
                int oldMax = yMax;
                m_YMin = value;
                m_Height = oldMax - m_YMin;
            }
        }

        [JsonIgnore]
        public int xMax
        {
            get => Math.Max(m_XMin, m_XMin + m_Width);
            set => m_Width = value - m_XMin;
        }

        [JsonIgnore]
        public int yMax
        {
            get => Math.Max(m_YMin, m_YMin + m_Height);
            set => m_Height = value - m_YMin;
        }

        [JsonIgnore]
        public PositionEnumerator allPositionsWithin => new PositionEnumerator(min, max);

        public void SetMinMax(Vector2Int minPosition, Vector2Int maxPosition)
        {
            min = minPosition;
            max = maxPosition;
        }

        public void ClampToBounds(RectInt bounds)
        {
            int newXMin = Math.Max(Math.Min(bounds.xMax, xMin), bounds.xMin);
            int newYMin = Math.Max(Math.Min(bounds.yMax, yMin), bounds.yMin);
            int newXMax = Math.Min(Math.Max(bounds.xMin, xMax), bounds.xMax);
            int newYMax = Math.Min(Math.Max(bounds.yMin, yMax), bounds.yMax);
            m_XMin = newXMin;
            m_YMin = newYMin;
            m_Width = newXMax - newXMin;
            m_Height = newYMax - newYMin;
        }

        public bool Contains(Vector2Int position)
        {
            return position.x >= xMin && position.y >= yMin && position.x < xMax && position.y < yMax;
        }

        public bool Overlaps(RectInt other)
        {
            return other.xMin < xMax && other.xMax > xMin && other.yMin < yMax && other.yMax > yMin;
        }

        public override bool Equals(object other) => other is RectInt r && Equals(r);

        public bool Equals(RectInt other)
        {
            return m_XMin == other.m_XMin && m_YMin == other.m_YMin && m_Width == other.m_Width && m_Height == other.m_Height;
        }

        public override int GetHashCode() => ((m_XMin * 397 ^ m_YMin) * 397 ^ m_Width) * 397 ^ m_Height;

        public override string ToString() => ToString(null, null);

        public string ToString(string format) => ToString(format, null);

        public string ToString(string format, IFormatProvider formatProvider)
        {
            formatProvider ??= CultureInfo.InvariantCulture.NumberFormat;
            return "(x:" + x.ToString(format, formatProvider) + ", y:" + y.ToString(format, formatProvider)
                + ", width:" + width.ToString(format, formatProvider) + ", height:" + height.ToString(format, formatProvider) + ")";
        }

        public struct PositionEnumerator : IEnumerator<Vector2Int>
        {
            readonly Vector2Int min;
            readonly Vector2Int max;
            Vector2Int current;

            public PositionEnumerator(Vector2Int min, Vector2Int max)
            {
                this.min = min;
                this.max = max;
                current = new Vector2Int(min.x - 1, min.y);
            }

            public Vector2Int Current => current;

            object IEnumerator.Current => current;

            public PositionEnumerator GetEnumerator() => this;

            public bool MoveNext()
            {
                if (current.y >= max.y)
                {
                    return false;
                }
                current.x++;
                if (current.x >= max.x)
                {
                    current.x = min.x;
                    if (current.x >= max.x)
                    {
                        return false;
                    }
                    current.y++;
                    if (current.y >= max.y)
                    {
                        return false;
                    }
                }
                return true;
            }

            public void Reset()
            {
                current = new Vector2Int(min.x - 1, min.y);
            }

            public void Dispose()
            {
            }
        }
    }
}
