/*
 * Static helpers for the battle scene. Tag and name checks classify objects as army or enemy.
 * Lookups snap a position to a cell of ClientDefine.CHARACTER_START_POSITION. Two conversions
 * between scene positions and simulator coordinates (X -6000..6000, Y -3000..3000) interpolate
 * across the corner points in ClientDefine.BATTLEFIELD_INTERPOLATE_POINT. The remaining helpers
 * parse asset paths, add a component by type name, and play sounds looked up by configuration ID.
 */
using System;
using UnityEngine;
using Quaterex.ProjectM.BattleSimulater;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.LogicData;

namespace Quaterex.ProjectM
{
	namespace CommonUtility
	{
        public class PMCommonUtility
        {
            public enum EffectAttachType
            {
                Global = 0,
                Foot = 1,
                Waist = 2,
            };

            public static bool OnCheckArmy(GameObject _obj)
            {
                if (_obj == null)
                    return false;
                return _obj.tag == ClientDefine.TAG_ARMY_CHARACTER;
            }

            public static bool OnCheckEnemy(GameObject _obj)
            {
                if (_obj == null)
                    return false;
                return _obj.tag == ClientDefine.TAG_ENEMY_CHARACTER;
            }

            /// <summary>
            /// Area checks match a substring of the object name rather than its tag.
            /// </summary>
            public static bool OnCheckArmyArea(GameObject _obj)
            {
                if (_obj == null)
                    return false;
                return _obj.name.Contains("ArmyArea");
            }

            public static bool OnCheckEnemyArea(GameObject _obj)
            {
                if (_obj == null)
                    return false;
                return _obj.name.Contains("EnemyArea");
            }

            /// <summary>
            /// Returns the squared distance in the XY plane, ignoring z and skipping the square
            /// root. For example, (3,4) against the origin gives 25.
            /// </summary>
            public static float CalculateDistanceXY(Vector3 _posA, Vector3 _posB)
            {
                Vector2 _vec2 = new Vector2(_posA.x - _posB.x, _posA.y - _posB.y);
                return _vec2.x * _vec2.x + _vec2.y * _vec2.y;
            }

            //GameObjects坐标转换为风格坐标系
            public static Vector2D CheckCharOnGrid(GameObject _Obj, bool _fullArea = false)
            {
                // Squared cutoff: a cell counts only when the object's localPosition lies within
                // 10 units of it. The closest cell wins, a tie keeps the cell scanned first, and
                // (-1,-1) means none qualified.
                float _temp_distance = 100;
                Vector2D _warGridPos = new Vector2D();
                _warGridPos.X = _warGridPos.Y = -1;
                // Rows 3 to 5 are scanned, and rows 0 to 2 as well when _fullArea is set; columns
                // are always 0 to 2.
                for (int _i = _fullArea ? 0 : 3; _i < 6; _i++)
                {
                    for (int _j = 0; _j < 3; _j++)
                    {
                        float _temp = CalculateDistanceXY(_Obj.transform.localPosition, ClientDefine.CHARACTER_START_POSITION[_i, _j]);
                        if (_temp < _temp_distance)
                        {
                            _temp_distance = _temp;
                            _warGridPos.X = _i;
                            _warGridPos.Y = _j;
                        }
                    }
                }
                return _warGridPos;
            }

            //坐标系存在误差，偏差过多的话，触摸位置达不到格子中心
            public static Vector2D CheckTouchNearestGrid(Vector3 _touchpos)
            {
                // A point outside this fixed rectangle returns (-2,-2). A point inside it with no
                // cell within 10 units returns (-1,-1).
                if (_touchpos.x > -12.78 || _touchpos.x < -17.0f || _touchpos.y > -95.75 || _touchpos.y < -99.65)
                {
                    return new Vector2D { X = -2, Y = -2 };
                }
                Vector3 _tp = new Vector3(_touchpos.x, _touchpos.y, 0.0f);
                float _distance = 10.0f;
                Vector2D _warGridPos = new Vector2D();
                _warGridPos.X = _warGridPos.Y = -1;
                for (int _i = 3; _i < 6; _i++)
                {
                    for (int _j = 0; _j < 3; _j++)
                    {
                        var _temp = new Vector3(ClientDefine.CHARACTER_START_POSITION[_i, _j].x, ClientDefine.CHARACTER_START_POSITION[_i, _j].y, 0.0f);
                        // Unlike CheckCharOnGrid, this uses true Euclidean distance, so the cutoff
                        // of 10 is not squared.
                        var _distanceTemp = Vector3.Distance(_tp, _temp);
                        if (_distanceTemp < _distance)
                        {
                            _distance = _distanceTemp;
                            _warGridPos.X = _i;
                            _warGridPos.Y = _j;
                        }
                    }
                }
                return _warGridPos;
            }

            public static Vector2D CheckTouchNearestGridCenter(Vector3 _touchpos)
            {
                if (_touchpos.x > -12.78 || _touchpos.x < -17.0f || _touchpos.y > -95.75 || _touchpos.y < -99.65)
                {
                    return new Vector2D { X = -2, Y = -2 };
                }
                Vector3 _tp = new Vector3(_touchpos.x, _touchpos.y, 0.0f);
                for (int _i = 3; _i < 6; _i++)
                {
                    for (int _j = 0; _j < 3; _j++)
                    {
                        var _temp = new Vector3(ClientDefine.CHARACTER_START_POSITION[_i, _j].x, ClientDefine.CHARACTER_START_POSITION[_i, _j].y, 0.0f);
                        var _distanceTemp = Vector3.Distance(_tp, _temp);
                        // Returns the first cell within 0.4 in row-then-column order, not the
                        // nearest one.
                        if (_distanceTemp < 0.4f)
                        {
                            return new Vector2D { X = _i, Y = _j };
                        }
                    }
                }
                return new Vector2D { X = -1, Y = -1 };
            }

            //场景坐标 -> 模拟器坐标
            public static Vector2D GetSimulatorPositionWithScenePosition(Vector3 _touchpos)
            {
                /*LifeArea 6000 LifeAreaTop 2000 Centre 0  LifeAreaDown -2000 -6000
				* Terrain   6000 3000 1000 -1000 -3000 -6000
				*/
                Vector2D _a, _b, _c, _d;
                Vector2 _va, _vb, _vc, _vd;
                float _alpha, _px, _py, _alpha1, _alpha2;
                // Picks one of three bands by the touch's y against table points [0,2] and [0,1].
                // Row 0 of the table pairs with simulator X -6000 and row 1 with 6000, and each
                // band covers 2000 of simulator Y.
                if (_touchpos.y > ClientDefine.BATTLEFIELD_INTERPOLATE_POINT[0, 2].y)
                {
                    _a = new Vector2D { X = -6000, Y = 3000 };
                    _b = new Vector2D { X = -6000, Y = 1000 };
                    _c = new Vector2D { X = 6000, Y = 3000 };
                    _d = new Vector2D { X = 6000, Y = 1000 };

                    _va = new Vector2(ClientDefine.BATTLEFIELD_INTERPOLATE_POINT[0, 3].x, ClientDefine.BATTLEFIELD_INTERPOLATE_POINT[0, 3].y);
                    _vb = new Vector2(ClientDefine.BATTLEFIELD_INTERPOLATE_POINT[0, 2].x, ClientDefine.BATTLEFIELD_INTERPOLATE_POINT[0, 2].y);
                    _vc = new Vector2(ClientDefine.BATTLEFIELD_INTERPOLATE_POINT[1, 3].x, ClientDefine.BATTLEFIELD_INTERPOLATE_POINT[1, 3].y);
                    _vd = new Vector2(ClientDefine.BATTLEFIELD_INTERPOLATE_POINT[1, 2].x, ClientDefine.BATTLEFIELD_INTERPOLATE_POINT[1, 2].y);
                }
                else if (_touchpos.y > ClientDefine.BATTLEFIELD_INTERPOLATE_POINT[0, 1].y)
                {
                    _a = new Vector2D { X = -6000, Y = 1000 };
                    _b = new Vector2D { X = -6000, Y = -1000 };
                    _c = new Vector2D { X = 6000, Y = 1000 };
                    _d = new Vector2D { X = 6000, Y = -1000 };

                    _va = new Vector2(ClientDefine.BATTLEFIELD_INTERPOLATE_POINT[0, 2].x, ClientDefine.BATTLEFIELD_INTERPOLATE_POINT[0, 2].y);
                    _vb = new Vector2(ClientDefine.BATTLEFIELD_INTERPOLATE_POINT[0, 1].x, ClientDefine.BATTLEFIELD_INTERPOLATE_POINT[0, 1].y);
                    _vc = new Vector2(ClientDefine.BATTLEFIELD_INTERPOLATE_POINT[1, 2].x, ClientDefine.BATTLEFIELD_INTERPOLATE_POINT[1, 2].y);
                    _vd = new Vector2(ClientDefine.BATTLEFIELD_INTERPOLATE_POINT[1, 1].x, ClientDefine.BATTLEFIELD_INTERPOLATE_POINT[1, 1].y);
                }
                else
                {
                    _a = new Vector2D { X = -6000, Y = -1000 };
                    _b = new Vector2D { X = -6000, Y = -3000 };
                    _c = new Vector2D { X = 6000, Y = -1000 };
                    _d = new Vector2D { X = 6000, Y = -3000 };

                    _va = new Vector2(ClientDefine.BATTLEFIELD_INTERPOLATE_POINT[0, 1].x, ClientDefine.BATTLEFIELD_INTERPOLATE_POINT[0, 1].y);
                    _vb = new Vector2(ClientDefine.BATTLEFIELD_INTERPOLATE_POINT[0, 0].x, ClientDefine.BATTLEFIELD_INTERPOLATE_POINT[0, 0].y);
                    _vc = new Vector2(ClientDefine.BATTLEFIELD_INTERPOLATE_POINT[1, 1].x, ClientDefine.BATTLEFIELD_INTERPOLATE_POINT[1, 1].y);
                    _vd = new Vector2(ClientDefine.BATTLEFIELD_INTERPOLATE_POINT[1, 0].x, ClientDefine.BATTLEFIELD_INTERPOLATE_POINT[1, 0].y);
                }

                // _alpha is the fraction of the way from the band's lower row-0 point to its upper
                // one, measured on y only. Above the top band or below the bottom band it leaves
                // 0..1 and extrapolates.
                _alpha = (_touchpos.y - _vb.y) / (_va.y - _vb.y);
                // _alpha1 and _alpha2 are the x of the two band edges at that height, which lets
                // the edges slant.
                _alpha1 = _va.x * _alpha + (1f - _alpha) * _vb.x;
                _alpha2 = _vc.x * _alpha + (1f - _alpha) * _vd.x;

                //sceneposition
                _px = (_touchpos.x - _alpha1) / (_alpha2 - _alpha1);
                // _px is the fraction across from edge to edge. _py then holds the simulator X,
                // which equals -6000 + 12000 * _px because both corners on each side share their
                // X. _alpha is reused for the simulator Y. For example, a point midway up the
                // middle band and midway across gives _alpha 0.5 and _px 0.5, and the result is
                // (0, 0).
                _py = _px * (_alpha * _c.X + (1 - _alpha) * _d.X) + (1 - _px) * (_alpha * _a.X + (1 - _alpha) * _b.X);

                _alpha = _px * (_alpha * _c.Y + (1 - _alpha) * _d.Y) + (1 - _px) * (_alpha * _a.Y + (1 - _alpha) * _b.Y);
                return new Vector2D { X = (int)_py, Y = (int)_alpha };
            }

            public static EffectAttachType GetEffectAttachTypeFromAssetPath(string _path)
            {
                // The attach type is the fourth character of the file name: in "fx/abc2hit" the
                // slash is at 2 and index 6 holds '2', which gives Waist. A non-digit there makes
                // Convert.ToInt32 throw.
                int last_index = _path.LastIndexOf('/');
                if (last_index == -1)
                {
                    return EffectAttachType.Global;
                }
                string str_type = _path.Substring(last_index+4, 1);
                return (EffectAttachType)Convert.ToInt32(str_type);
            }
            
            //模拟器坐标 / 1000 -> 战斗场景坐标
            public static Vector3 TransferSimulatorPointToScene(Vector2D _simPos)
            {
                // _index picks the 2000-wide strip of simulator Y, clamped to 0..2. Y = 0 gives
                // index 1 and factor 0.5, and Y = 3000 gives 3, clamped to 2, with factor 1.
                // Vector3.Lerp clamps its factor to 0..1, so a Y outside -3000..3000 pins to an
                // edge row.
                int _index = (_simPos.Y + 3000) / 2000;
                _index = _index > 2 ? 2 : _index;
                _index = _index < 0 ? 0 : _index;
                var _vp = ClientDefine.BATTLEFIELD_INTERPOLATE_POINT[0, _index];
                var _vpu = ClientDefine.BATTLEFIELD_INTERPOLATE_POINT[0, _index + 1];
                var _vpd = ClientDefine.BATTLEFIELD_INTERPOLATE_POINT[1, _index];
                var _vpud = ClientDefine.BATTLEFIELD_INTERPOLATE_POINT[1, _index + 1];
                var _line = Vector3.Lerp(_vp, _vpu, (_simPos.Y + 3000 - 2000 * _index) * 1.0f / 2000.0f);
                var _lind = Vector3.Lerp(_vpd, _vpud, (_simPos.Y + 3000 - 2000 * _index) * 1.0f / 2000.0f);
                // Only x is blended toward row 1, by (X + 6000) / 12000 without clamping, so X = 0
                // lands halfway. y and z come from the row-0 line.
                return new Vector3
                {
                    x = _line.x + (_lind.x - _line.x) * ((_simPos.X + 6000) * 1.0f / 12000.0f),
                    y = _line.y,
                    z = _line.z,
                };
            }

            public static void GetAtlasAndSpriteNameFromFullPath(string _fullPath, ref string _atlasPath, ref string _spriteName)
            {
                if (_fullPath == null)
                    return;
                // Splits at the first '#': "ui/atlasA#icon" gives "ui/atlasA" and "icon". A null
                // path leaves both refs unchanged, and a path without '#' makes Substring throw.
                int _index = _fullPath.IndexOf('#');
                _atlasPath = _fullPath.Substring(0, _index);
                _spriteName = _fullPath.Substring(_index + 1, _fullPath.Length - (_index + 1));
            }

            public static System.Object AddController(GameObject _Obj, string _controllerName)
            {
                // An unresolved name returns null. An existing component is reused, so repeated
                // calls leave one component.
                if (Type.GetType(_controllerName) != null)
                {
                    if (_Obj.GetComponent(Type.GetType(_controllerName)) == null)
                    {
                        _Obj.AddComponent(Type.GetType(_controllerName));
                    }
                    return _Obj.GetComponent(Type.GetType(_controllerName));
                }
                return null;
            }

            //播放音效
            public static void PlaySoundWithID(string _strID)
            {
                // An ID with no configured sound is skipped silently, whereas the music variant
                // below logs an error.
                var _confSoundPathTable = (LogicDataHelper.ConfigDataLoader as ConfigDataLoader.ClientConfigDataLoader).GetSoundPathWithId(_strID);
                if (_confSoundPathTable != null)
                {
                    AudioManager.Instance.PlaySound(_confSoundPathTable.Value);
                }
            }
            //播放背景音乐
            public static void PlayBackgroundMusicWithID(string _strID)
            {
                var _confSoundPathTable = (LogicDataHelper.ConfigDataLoader as ConfigDataLoader.ClientConfigDataLoader).GetSoundPathWithId(_strID);
                if (_confSoundPathTable != null)
                {
                    AudioManager.Instance.PlayBackGroundMusic(_confSoundPathTable.Value);
                }
                else
                {
                    Debug.LogError("Sound not found with ID: " + _strID);
                }
            }
        }
	}
}
