/*
 * Describes one outfit record whose PartsElement array holds a value per avatar part slot, and
 * derives from it the avatar part categories the outfit occupies. Both properties walk the array
 * by index, read each index as an AvatarDefs.PartsElement value, and fold nonzero slots into Parts
 * categories without duplicates. They differ only in the hair rule: RejectCategoryId reports Hair
 * only when the first five slots are all set, while RecoveryRejectCategoryId reports it when any
 * hair slot is set. Results are rebuilt on every access.
 */
using static AvatarDefs;
using System;
using System.Collections.Generic;

namespace MasterData
{
    /// <summary>
    /// コーデマスタのデータ
    /// </summary>
    [Serializable]
    public class MasterCordeData
    {
        /// <summary>
        /// ID.
        /// </summary>
        public int Id;
        /// <summary>
        /// コーデ名
        /// </summary>
        public int NameId;
        /// <summary>
        /// コーデ説明
        /// </summary>
        public int DescriptionId;
        /// <summary>
        /// カテゴリ
        /// </summary>
        public Parts CategoryId;
        /// <summary>
        /// シリーズ
        /// </summary>
        public int SeriesId;
        /// <summary>
        /// ドレスポイント
        /// </summary>
        public int DressingPoint;
        /// <summary>
        /// イベントボーナスID
        /// </summary>
        public int EventBonusId;
        /// <summary>
        /// イベントボーナス参照値
        /// </summary>
        public int EventBonusParam;
        /// <summary>
        /// 初期区画後に使用がGM解放
        /// </summary>
        public int UseInitReg;

        /// <summary>
        /// パーツ情報
        /// </summary>
        public int[] PartsElement = new int[27];
        /// <summary>
        /// Rebuilt on each get, so callers receive a new array every time; the loop bound is
        /// PartsElement.Length, so an array of another length changes which enum values get
        /// visited.
        /// </summary>
        public AvatarDefs.Parts[] RejectCategoryId
        {
            get
            {
                // Categories are collected in the order their first qualifying slot appears; the
                // Exists checks keep each category at most once even when several slots map to it.
                List<AvatarDefs.Parts> tmplist = new List<AvatarDefs.Parts>();
                
                for(int i = 0; i < PartsElement.Length; i++)
                {
                    // The index is cast to the enum, so slot i is read as the element whose
                    // numeric value is i; an index with no matching case adds nothing.
                    switch ((AvatarDefs.PartsElement)i)
                    {
                        case AvatarDefs.PartsElement.HairF:
                        case AvatarDefs.PartsElement.HairB:
                        case AvatarDefs.PartsElement.HairPT:
                        case AvatarDefs.PartsElement.HairTTL:
                        case AvatarDefs.PartsElement.HairTTR:
                            // Unlike the other groups, this test reads slots 0 to 4 by fixed index
                            // rather than slot i, so Hair is added only when all five are nonzero,
                            // e.g. values {5,5,5,5,0} add nothing here. It is re-evaluated for
                            // each hair case, and the duplicate check keeps a single Hair entry.
                            if (PartsElement[0] != 0 &&
                                PartsElement[1] != 0 &&
                                PartsElement[2] != 0 &&
                                PartsElement[3] != 0 &&
                                PartsElement[4] != 0)
                            {
                                if (!tmplist.Exists(x => x == AvatarDefs.Parts.Hair))
                                {
                                    tmplist.Add(AvatarDefs.Parts.Hair);
                                }
                            }
                            break;
                        // Either of these two slots being nonzero marks Head.
                        case AvatarDefs.PartsElement.HairAcce:
                        case AvatarDefs.PartsElement.HeadB:
                            // From here on, only the slot being visited is tested.
                            if (PartsElement[i] != 0)
                            {
                                if (!tmplist.Exists(x => x == AvatarDefs.Parts.Head))
                                {
                                    tmplist.Add(AvatarDefs.Parts.Head);
                                }
                            }
                            break;
                        case AvatarDefs.PartsElement.Face:
                            if (PartsElement[i] != 0)
                            {
                                if (!tmplist.Exists(x => x == AvatarDefs.Parts.Face))
                                {
                                    tmplist.Add(AvatarDefs.Parts.Face);
                                }
                            }
                            break;
                        // The face accessory and eyewear slots share the Eyeware category.
                        case AvatarDefs.PartsElement.FaceAcce:
                        case AvatarDefs.PartsElement.Eyeware:
                            if (PartsElement[i] != 0)
                            {
                                if (!tmplist.Exists(x => x == AvatarDefs.Parts.Eyeware))
                                {
                                    tmplist.Add(AvatarDefs.Parts.Eyeware);
                                }
                            }
                            break;
                        // Tops covers the torso slot and both arm slots, so an outfit with only an
                        // arm slot set still reports Tops.
                        case AvatarDefs.PartsElement.Tops:
                        case AvatarDefs.PartsElement.ArmL:
                        case AvatarDefs.PartsElement.ArmR:
                            if (PartsElement[i] != 0)
                            {
                                if (!tmplist.Exists(x => x == AvatarDefs.Parts.Tops))
                                {
                                    tmplist.Add(AvatarDefs.Parts.Tops);
                                }
                            }
                            break;
                        // Arm accessories map to Accessary, the same category as the back, neck
                        // and body slots below; the shared Exists check means both groups together
                        // still yield one Accessary.
                        case AvatarDefs.PartsElement.ArmAcceL:
                        case AvatarDefs.PartsElement.ArmAcceR:
                            if (PartsElement[i] != 0)
                            {
                                if (!tmplist.Exists(x => x == AvatarDefs.Parts.Accessary))
                                {
                                    tmplist.Add(AvatarDefs.Parts.Accessary);
                                }
                            }
                            break;
                        // The two hand slots and the shoulder slot together mark Hand.
                        case AvatarDefs.PartsElement.HandL:
                        case AvatarDefs.PartsElement.HandR:
                        case AvatarDefs.PartsElement.Sholder:
                            if (PartsElement[i] != 0)
                            {
                                if (!tmplist.Exists(x => x == AvatarDefs.Parts.Hand))
                                {
                                    tmplist.Add(AvatarDefs.Parts.Hand);
                                }
                            }
                            break;
                        // Any of these six slots, skirt and shoes included, marks Bottom; e.g.
                        // with only ShoesR set the result still contains Bottom.
                        case AvatarDefs.PartsElement.Bottoms:
                        case AvatarDefs.PartsElement.Skirt:
                        case AvatarDefs.PartsElement.LegL:
                        case AvatarDefs.PartsElement.LegR:
                        case AvatarDefs.PartsElement.ShoesL:
                        case AvatarDefs.PartsElement.ShoesR:
                            if (PartsElement[i] != 0)
                            {
                                if (!tmplist.Exists(x => x == AvatarDefs.Parts.Bottom))
                                {
                                    tmplist.Add(AvatarDefs.Parts.Bottom);
                                }
                            }
                            break;
                        // Second source of Accessary; see the arm accessory case above.
                        case AvatarDefs.PartsElement.Back:
                        case AvatarDefs.PartsElement.NeckAcce:
                        case AvatarDefs.PartsElement.BodyAcce:
                            if (PartsElement[i] != 0)
                            {
                                if (!tmplist.Exists(x => x == AvatarDefs.Parts.Accessary))
                                {
                                    tmplist.Add(AvatarDefs.Parts.Accessary);
                                }
                            }
                            break;
                    }

                }

                // An outfit whose slots are all zero yields an empty array, not null.
                return tmplist.ToArray();
            }
        }

        /// <summary>
        /// Same mapping as RejectCategoryId except for hair, where each hair slot is tested on its
        /// own; e.g. with only one hair slot set this returns Hair while RejectCategoryId does not.
        /// </summary>
        public AvatarDefs.Parts[] RecoveryRejectCategoryId
        {
            get
            {
                List<AvatarDefs.Parts> tmplist = new List<AvatarDefs.Parts>();

                for (int i = 0; i < PartsElement.Length; i++)
                {
                    switch ((AvatarDefs.PartsElement)i)
                    {
                        case AvatarDefs.PartsElement.HairF:
                        case AvatarDefs.PartsElement.HairB:
                        case AvatarDefs.PartsElement.HairPT:
                        case AvatarDefs.PartsElement.HairTTL:
                        case AvatarDefs.PartsElement.HairTTR:
                            // Any single nonzero hair slot is enough here, unlike the all-five
                            // rule in RejectCategoryId.
                            if (PartsElement[i] != 0)
                            {
                                // Several hair slots may be set; this check keeps Hair listed
                                // once.
                                if (!tmplist.Exists(x => x == AvatarDefs.Parts.Hair))
                                {
                                    tmplist.Add(AvatarDefs.Parts.Hair);
                                }
                            }
                            break;
                        case AvatarDefs.PartsElement.HairAcce:
                        case AvatarDefs.PartsElement.HeadB:
                            if (PartsElement[i] != 0)
                            {
                                if (!tmplist.Exists(x => x == AvatarDefs.Parts.Head))
                                {
                                    tmplist.Add(AvatarDefs.Parts.Head);
                                }
                            }
                            break;
                        case AvatarDefs.PartsElement.Face:
                            if (PartsElement[i] != 0)
                            {
                                if (!tmplist.Exists(x => x == AvatarDefs.Parts.Face))
                                {
                                    tmplist.Add(AvatarDefs.Parts.Face);
                                }
                            }
                            break;
                        case AvatarDefs.PartsElement.FaceAcce:
                        case AvatarDefs.PartsElement.Eyeware:
                            if (PartsElement[i] != 0)
                            {
                                if (!tmplist.Exists(x => x == AvatarDefs.Parts.Eyeware))
                                {
                                    tmplist.Add(AvatarDefs.Parts.Eyeware);
                                }
                            }
                            break;
                        case AvatarDefs.PartsElement.Tops:
                        case AvatarDefs.PartsElement.ArmL:
                        case AvatarDefs.PartsElement.ArmR:
                            if (PartsElement[i] != 0)
                            {
                                if (!tmplist.Exists(x => x == AvatarDefs.Parts.Tops))
                                {
                                    tmplist.Add(AvatarDefs.Parts.Tops);
                                }
                            }
                            break;
                        // As in RejectCategoryId, arm accessories and the back, neck and body
                        // slots feed a single Accessary entry.
                        case AvatarDefs.PartsElement.ArmAcceL:
                        case AvatarDefs.PartsElement.ArmAcceR:
                            if (PartsElement[i] != 0)
                            {
                                if (!tmplist.Exists(x => x == AvatarDefs.Parts.Accessary))
                                {
                                    tmplist.Add(AvatarDefs.Parts.Accessary);
                                }
                            }
                            break;
                        case AvatarDefs.PartsElement.HandL:
                        case AvatarDefs.PartsElement.HandR:
                        case AvatarDefs.PartsElement.Sholder:
                            if (PartsElement[i] != 0)
                            {
                                if (!tmplist.Exists(x => x == AvatarDefs.Parts.Hand))
                                {
                                    tmplist.Add(AvatarDefs.Parts.Hand);
                                }
                            }
                            break;
                        // Same Bottom grouping as in RejectCategoryId.
                        case AvatarDefs.PartsElement.Bottoms:
                        case AvatarDefs.PartsElement.Skirt:
                        case AvatarDefs.PartsElement.LegL:
                        case AvatarDefs.PartsElement.LegR:
                        case AvatarDefs.PartsElement.ShoesL:
                        case AvatarDefs.PartsElement.ShoesR:
                            if (PartsElement[i] != 0)
                            {
                                if (!tmplist.Exists(x => x == AvatarDefs.Parts.Bottom))
                                {
                                    tmplist.Add(AvatarDefs.Parts.Bottom);
                                }
                            }
                            break;
                        case AvatarDefs.PartsElement.Back:
                        case AvatarDefs.PartsElement.NeckAcce:
                        case AvatarDefs.PartsElement.BodyAcce:
                            if (PartsElement[i] != 0)
                            {
                                if (!tmplist.Exists(x => x == AvatarDefs.Parts.Accessary))
                                {
                                    tmplist.Add(AvatarDefs.Parts.Accessary);
                                }
                            }
                            break;
                    }

                }

                // Empty when every slot is zero; order follows the first qualifying index of each
                // category.
                return tmplist.ToArray();
            }
        }
    }
}
