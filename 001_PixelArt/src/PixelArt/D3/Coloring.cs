using System;
using System.Collections.Generic;
using Hive;
using UnityEngine;

namespace PixelArt.D3
{
    public enum PaintType
    {
        Radius
    }

    public interface IPen
    {
        void Paint(Vector3Int point, bool rightColor, PaintType type);
    }

    public class ColoringMap
    {
        public ColoringMap(ColoringItem item)
        {
            Item = item;
            Size = new Vector3Int(item.Layers[0][0].Length, item.Layers[0].Length, item.Layers.Length);
            Voxels = new byte[Size.x, Size.y, Size.z];
            for (var z = 0; z < Size.z; z++)
                for (var y = 0; y < Size.y; y++)
                    for (var x = 0; x < Size.x; x++)
                    {
                        var cell = item.Layers[z][y][x];
                        Voxels[x, y, z] = cell == '.' ? byte.MaxValue : (byte)(cell - '0');
                    }
        }

        public ColoringItem Item { get; }

        public Vector3Int Size { get; }

        /// <summary>
        /// Palette indexes by x, y, z; byte.MaxValue is empty.
        /// </summary>
        public byte[,,] Voxels { get; }
    }

    /// <summary>
    /// Paints a voxel with the selected colour, or with its own colour from the palette.
    /// </summary>
    public class Pen : IPen
    {
        readonly ColoringMap _map;
        readonly VoxelModel _model;

        public Color Color;

        public Pen(ColoringMap map, VoxelModel model)
        {
            _map = map;
            _model = model;
        }

        public void Paint(Vector3Int point, bool rightColor, PaintType type)
        {
            _map.Item.Progress.Paint(point);
            _model.GetVoxel(point).Color = rightColor ? _map.Item.Palette[_map.Voxels[point.x, point.y, point.z]] : Color;
        }
    }

    /// <summary>
    /// The field where an item is coloured.
    /// </summary>
    public class GameField3D : Singleton<GameField3D>
    {
        public VoxelModel voxelModel;

        public ColoringMap map;

        public IPen pen;

        public void Load(string id)
        {
            map = new ColoringMap(ListColoring.GetById(id));
            voxelModel.Build(map);
            pen = new Pen(map, voxelModel);
        }
    }

    public class VoxelModel : MonoBehaviour
    {
        readonly Dictionary<Vector3Int, Voxel> _voxels = new Dictionary<Vector3Int, Voxel>();

        /// <summary>
        /// The layer being coloured; the layers before it are done.
        /// </summary>
        public int CurrentLayer;

        internal void Build(ColoringMap map)
        {
            foreach (var voxel in _voxels.Values)
                Destroy(voxel.gameObject);
            _voxels.Clear();
            CurrentLayer = 0;
            for (var z = 0; z < map.Size.z; z++)
                for (var y = 0; y < map.Size.y; y++)
                    for (var x = 0; x < map.Size.x; x++)
                        if (map.Voxels[x, y, z] != byte.MaxValue)
                        {
                            var voxel = new GameObject("Voxel").AddComponent<Voxel>();
                            voxel.transform.SetParent(transform);
                            voxel.transform.localPosition = new Vector3(x, y, z);
                            _voxels[new Vector3Int(x, y, z)] = voxel;
                        }
        }

        public Voxel GetVoxel(Vector3Int point) => _voxels.TryGetValue(point, out var voxel) ? voxel : null;

        /// <summary>
        /// Shows the layers up to the current one.
        /// </summary>
        public void ShowPaintedLayers()
        {
            foreach (var pair in _voxels)
                pair.Value.gameObject.SetActive(pair.Key.z <= CurrentLayer);
        }
    }

    public class Voxel : MonoBehaviour
    {
        /// <summary>
        /// The voxel shader's size, as the share of the scroll's scale range.
        /// </summary>
        public static float ShaderScaleKoef;

        public Color Color = new Color(0.5f, 0.5f, 0.5f);
    }

    /// <summary>
    /// The zoom of the colouring view.
    /// </summary>
    public class BaseColoringScroll : MonoBehaviour
    {
        float _value = 1;

        public Vector2 ScaleRange = new Vector2(1, 4);

        public event Action<float> ScaleChanged;

        public float ContentScaleValue
        {
            get => _value;
            set
            {
                _value = value;
                ScaleChanged?.Invoke(value);
            }
        }
    }

    /// <summary>
    /// Shows an item's model in its material.
    /// </summary>
    public class VoxelModelPreview : MonoBehaviour
    {
        public Material Material;

        public ColoringMap Map { get; private set; }

        public void LoadModel(string id)
        {
            Map = new ColoringMap(ListColoring.GetById(id));
        }
    }
}
