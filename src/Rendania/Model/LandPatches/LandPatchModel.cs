/*
 * Stores a rectangular patch of field types as a flat array for serialization, and converts it to
 * and from a two-dimensional array in x-major order.
 */
using UnityEngine;

namespace Rendania.Model.LandPatches
{
    [CreateAssetMenu(menuName = "Rendania/Editor/Patch Model")]
    public class LandPatchModel : SO
    {
        public Vector2Int size;
        public FieldType[] fieldsData;

        public FieldType[,] GetFieldsData()
        {
            var data = new FieldType[size.x, size.y];
            int index = 0;
            // The index runs with y fastest: with size (2, 3), data[1, 0] reads fieldsData[3].
            // fieldsData needs at least size.x * size.y entries.
            for (int x = 0; x < size.x; x++)
            {
                for (int y = 0; y < size.y; y++)
                {
                    data[x, y] = fieldsData[index++];
                }
            }

            return data;
        }

        public void SetFieldsData(FieldType[,] toSave)
        {
            // The array is sized from toSave but filled by looping over size, which is not updated
            // here, so size must match toSave's dimensions beforehand.
            fieldsData = new FieldType[toSave.GetLength(0) * toSave.GetLength(1)];
            int index = 0;
            for (int x = 0; x < size.x; x++)
            {
                for (int y = 0; y < size.y; y++)
                {
                    fieldsData[index++] = toSave[x, y];
                }
            }
        }

        private void ResetAll()
        {
            size = Vector2Int.zero;
            fieldsData = new FieldType[0];
            SetAsDirty();
        }
    }
}
