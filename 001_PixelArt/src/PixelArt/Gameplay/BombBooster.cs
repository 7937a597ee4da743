/*
 * Implements the bomb booster. A hit on a voxel paints every unpainted, non-empty cell of the
 * current layer within a fixed shape around it, plays an effect and uses up one bomb, or counts as
 * a failed hit when nothing was painted. The shape is stored as five 5x5 slices of points on a
 * 0..4 grid, which are merged once into offsets around the centre (2, 2, 2) and cached. The bomb
 * count lives in GameData, and the booster rebuilds itself from it and follows its change event
 * while alive.
 */
using System.Collections.Generic;
using Hive.IO.StorageFiles;
using UnityEngine;
using Hive;
using PixelArt.D3;

namespace PixelArt.Gameplay
{
    public class BombBooster : Booster
    {
        /// <summary>
        /// Slice x = 0: a 5-point plus around (y, z) = (2, 2).
        /// </summary>
        static readonly Vector3Int[] RADIUS_POINTS_X0 = new[]
        {
            new Vector3Int(0,   2, 2),
            new Vector3Int(0,   2, 3),
            new Vector3Int(0,   3, 2),
            new Vector3Int(0,   1, 2),
            new Vector3Int(0,   2, 1)
        };

        /// <summary>
        /// Slice x = 1: the 13 points within a step distance of 2 from (2, 2).
        /// </summary>
        static readonly Vector3Int[] RADIUS_POINTS_X1 = new[]
        {
            new Vector3Int(1,   3, 3),
            new Vector3Int(1,   2, 3),
            new Vector3Int(1,   1, 3),

            new Vector3Int(1,   2, 4),

            new Vector3Int(1,   4, 2),
            new Vector3Int(1,   3, 2),
            new Vector3Int(1,   2, 2),
            new Vector3Int(1,   1, 2),
            new Vector3Int(1,   0, 2),

            new Vector3Int(1,   3, 1),
            new Vector3Int(1,   2, 1),
            new Vector3Int(1,   1, 1),

            new Vector3Int(1,   2, 0),
        };

        /// <summary>
        /// Middle slice x = 2: the 5x5 square without its four corners, 21 points.
        /// </summary>
        static readonly Vector3Int[] RADIUS_POINTS_X2 = new[]
        {
            new Vector3Int(2,   3, 4),
            new Vector3Int(2,   2, 4),
            new Vector3Int(2,   1, 4),

            new Vector3Int(2,   4, 3),
            new Vector3Int(2,   3, 3),
            new Vector3Int(2,   2, 3),
            new Vector3Int(2,   1, 3),
            new Vector3Int(2,   0, 3),

            new Vector3Int(2,   4, 2),
            new Vector3Int(2,   3, 2),
            new Vector3Int(2,   2, 2),
            new Vector3Int(2,   1, 2),
            new Vector3Int(2,   0, 2),

            new Vector3Int(2,   4, 1),
            new Vector3Int(2,   3, 1),
            new Vector3Int(2,   2, 1),
            new Vector3Int(2,   1, 1),
            new Vector3Int(2,   0, 1),

            new Vector3Int(2,   1, 0),
            new Vector3Int(2,   2, 0),
            new Vector3Int(2,   3, 0),
        };

        static Vector3Int[] RADIUS_POINTS_X3
        {
            get
            {
                // Writes x = 3 into each element of the X1 array itself and returns that same
                // array, so it mirrors slice 1.
                var RADIUS_POINTS_X3 = RADIUS_POINTS_X1;
                for (var inx = 0; inx < RADIUS_POINTS_X3.Length; inx++)
                {
                    var p = RADIUS_POINTS_X3[inx];
                    p.x = 3;
                    RADIUS_POINTS_X3[inx] = p;
                }
                return RADIUS_POINTS_X3;
            }
        }


        static Vector3Int[] RADIUS_POINTS_X4
        {
            get
            {
                // Same in-place rewrite of the X0 array with x = 4, mirroring slice 0.
                var RADIUS_POINTS_X4 = RADIUS_POINTS_X0;
                for (var inx = 0; inx < RADIUS_POINTS_X4.Length; inx++)
                {
                    var p = RADIUS_POINTS_X4[inx];
                    p.x = 4;
                    RADIUS_POINTS_X4[inx] = p;
                }
                return RADIUS_POINTS_X4;
            }
        }

        /// <summary>
        /// Cache filled on the first read of RadiusDPoints3d: 5 + 13 + 21 + 13 + 5 = 57 offsets.
        /// </summary>
        static Vector3Int[] RADIUS_POINTS_3D_DELTA;

        static Vector3Int[] RadiusDPoints3d
        {
            get
            {
                if (BombBooster.RADIUS_POINTS_3D_DELTA == null)
                {
                    var points = new List<Vector3Int>();
                    points.AddRange(RADIUS_POINTS_X0);
                    points.AddRange(RADIUS_POINTS_X1);
                    points.AddRange(RADIUS_POINTS_X2);
                    // X1 has already been copied into the list above, so reading X3 here keeps
                    // both the x = 1 and x = 3 layers in the list.
                    points.AddRange(RADIUS_POINTS_X3);
                    points.AddRange(RADIUS_POINTS_X4);

                    var center = Vector3Int.one * 2;
                    for (var index = 0; index < points.Count; ++index)
                    {
                        // Shifts grid points to offsets from the centre, so every component ends
                        // up in -2..2. For example, (0, 2, 2) becomes (-2, 0, 0).
                        points[index] -= center;
                    }

                    BombBooster.RADIUS_POINTS_3D_DELTA = points.ToArray();
                }
                return BombBooster.RADIUS_POINTS_3D_DELTA;
            }
        }

        protected override void Start()
		{
			Rebuild(StorageFileSingleton<GameData>.Instance.BoosterBombCount);
			// Keeps the booster in step with later count changes, and OnDestroy removes this
			// handler again.
			StorageFileSingleton<GameData>.Instance.OnBoosterBombChanged += Rebuild;
            base.Start();
        }

        void OnDestroy()
		{
			StorageFileSingleton<GameData>.Instance.OnBoosterBombChanged -= Rebuild;
		}

		public override string NameKey
		{
			get { return "ColorBomb"; }
		}

		public override void Add(int count, bool animate)
		{
			base.Add (count, animate);
			// The stored count is raised after the base handling.
			StorageFileSingleton<GameData>.Instance.BoosterBombCount += count;
		}

		public override void Hit(Vector3Int point, ColoringMap map, IPen pen)
		{
			var hadPainted = false;

            var positions = new List<Vector3Int>();
            var currentLayerNum = Singleton<GameField3D>.Instance.voxelModel.CurrentLayer;

            // A point below the current layer number is rejected as a failed hit, with nothing
            // painted.
            if (point.z < currentLayerNum)
            {
                BrakeHit();
                return;
            }

            foreach (var item in RadiusDPoints3d)
            {
                var p = point + item;
                // Only cells on the current layer are used. For example, when point.z equals it,
                // only the offsets with z = 0 pass, which gives 1 + 5 + 5 + 5 + 1 = 17 cells.
                // Cells outside the map in x or y are skipped.
                if (p.z != currentLayerNum || p.y < 0 || p.y >= map.Size.y || p.x < 0 || p.x >= map.Size.x) continue;

                var value = map.Voxels[p.x, p.y, p.z];

                // Cells holding byte.MaxValue and cells already painted are left alone, so a bomb
                // on a finished area counts as a failed hit.
                if (value != byte.MaxValue && !map.Item.Progress.IsPainted(p))
                {
                    pen.Paint(p, true, PaintType.Radius);
                    positions.Add(p);

                    hadPainted = true;
                }
            }

            // Runs whether or not anything was painted.
            Singleton<GameField3D>.Instance.voxelModel.ShowPaintedLayers();


            if (hadPainted)
            {
                // The effect uses the position and colour of the voxel at the hit point itself.
                var voxel = Singleton<GameField3D>.Instance.voxelModel.GetVoxel(point);

                Singleton<PaintEffect>.Instance.Bomb(voxel.transform.position, voxel.Color);
                BaseHit();
			}
			else
			{
				BrakeHit();
			}
		}

		private void BaseHit()
		{
            Selected = null;
			// A bomb is consumed only on a hit that painted something.
			StorageFileSingleton<GameData>.Instance.BoosterBombCount--;
			SoundManager.Instance.PlaySfx("Audio/Sound/pixel_art_power_up_bomb_03");

			GameplayScreen.Instance.BoosterIsUsed(Analytics.BoosterType.Bomb);
		}
	}
}
