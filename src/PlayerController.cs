/*
 * Sets up the player's look: it picks one of two club models by ball ID and replaces that model's
 * first material. It builds a character skin by instantiating a prefab and binding its
 * SkinnedMeshRenderer to bones of the skeleton already under this object, found by name. When
 * effects are on, each skin gets an extra outline material and the real-time shadow is rebuilt
 * from TargetRenderObjList, whose slot 0 then holds the current skin. Start does the club first,
 * then outlines the listed renderers, then loads the saved character.
 */
using System.Collections.Generic;
using UnityEngine;
public class PlayerController : SingletonUnity<PlayerController>
{
    //换装的数组定义
    public List<GameObject> TargetRenderObjList;

    //后甩杆的골프채
    public GameObject ModelOneObj;
    //前甩杆的골프채
    public GameObject ModelTwoObj;

    //是否是后甩杆
    bool IsModelOne = false;
    //骨骼替换
    public Dictionary<string, Transform> BonesTrsDict;
    //骨骼嘴
    GameObject CurSkinObj;
    //Xray材质
    Material mXRayMat;
    /// <summary>
    /// The material is loaded on first read and cached, so every renderer shares one outline
    /// material.
    /// </summary>
    public Material XRayMat
    {
        get
        {
            if (mXRayMat == null)
            {
                mXRayMat = Resources.Load("Items/outlineplayer") as Material;
            }
            return mXRayMat;
        }
        set { mXRayMat = value; }
    }
    //手臂一半的索引
    int[] ModelOneIDFit = new int[] { 1, 21, 17, 22, 3, 5, 10, 16, 13, 8, 6, 26, 15, 29,30,31,32,34,36,38,40,42,44,46,48,50 };
    //手臂索引对应 材质球ID
    int[] MaterialIDFit = new int[] { 0, 7, 6, 14, 5, 2, 2, 10, 5, 7, 8, 15, 9, 13, 13, 8, 3, 1, 3, 12, 11, 4, 6, 4, 9, 12, 11, 10,14,1,15,16,16,17,17,18,18,19,19,20,20,21,21,22,22,23,23,24,24,25,25 };
    string CurSkinName = string.Empty; //当前的皮肤名称
    //资源路径
    string resPath = "Prefabs/Model/";
    void Start()
    {
        //默认的顺序，换装时值会被重置替换
        ChangeBallArm(PlayerPrefsManager.CurBall);
        if (QualityManager.WillShowFx)
        {
            AddXRayMat();
        }

        InitPlayer();
    }
    //初始化人物的模型
    public void InitPlayer()
    {
        int curSelectPos = PlayerPrefsManager.GetCurCharacter();
        ReShowCharacter(GameDefine.PlayerModelName[curSelectPos]);

    }
    //球座的切换
    public void ChangeBallArm(int ID)
    {
        //这个修改Bug的
        if (ID >= UI_Ball.BallCount)
        {
            // IDs at or above BallCount are clamped to BallCount. The ID must still be at least 1,
            // because MaterialIDFit is read at ID - 1.
            ID = UI_Ball.BallCount;
        }
        IsModelOne = false;
        // IDs listed in ModelOneIDFit use ModelOneObj and all others use ModelTwoObj. Only the
        // chosen model is left active.
        for (int i = 0; i < ModelOneIDFit.Length; i++)
        {
            if (ModelOneIDFit[i] == ID)
            {
                IsModelOne = true;
                break;
            }
        }
        // For example, ID 1 is in ModelOneIDFit and reads MaterialIDFit[0] = 0, so ModelOneObj
        // gets "Material/club_0" in slot 0.
        string clubMaterialName = string.Format("club_{0}", MaterialIDFit[ID - 1]);
        Material clubMaterial = Resources.Load("Material/" + clubMaterialName) as Material;
        if (IsModelOne)
        {
            Renderer render = ModelOneObj.GetComponent<Renderer>();
            // sharedMaterials hands back a copy, so the array is rebuilt and assigned whole.
            // Setting one element of the getter's array would not change the renderer.
            Material[] mats = new Material[render.sharedMaterials.Length];
            for (int i = 0; i < render.sharedMaterials.Length; i++)
            {
                mats[i] = render.sharedMaterials[i];
            }
            mats[0] = clubMaterial;
            render.sharedMaterials = mats;
            UnityVersionUtil.SetActiveRecursive(ModelOneObj, true);
            UnityVersionUtil.SetActiveRecursive(ModelTwoObj, false);
        }
        else
        {
            Renderer render = ModelTwoObj.GetComponent<Renderer>();
            Material[] mats = new Material[render.sharedMaterials.Length];
            for (int i = 0; i < render.sharedMaterials.Length; i++)
            {
                mats[i] = render.sharedMaterials[i];
            }
            mats[0] = clubMaterial;
            render.sharedMaterials = mats;
            UnityVersionUtil.SetActiveRecursive(ModelOneObj, false);
            UnityVersionUtil.SetActiveRecursive(ModelTwoObj, true);
        }
    }

    public void AddXRayMat()
    {
        Material[] newMats = null;
        Renderer render = null;
        //对应TargetRenderObjList 第一个值记得赋值 改成人物化身
        for (int i = 0; i < TargetRenderObjList.Count; i++)
        {
            if (TargetRenderObjList[i] != null)
            {
                render = TargetRenderObjList[i].GetComponent<Renderer>();
                // The new array is one slot longer than the current one: a renderer with two
                // materials gets three slots, with the outline in slot 2.
                newMats = new Material[render.sharedMaterials.Length + 1];
                bool isAdd = false;
                for (int a = 0; a < render.sharedMaterials.Length; a++)
                {
                    // If an outline material is already there, the renderer is left as it is, so
                    // repeated calls never add a second one.
                    if (render.sharedMaterials[a].name.Contains("outlineplayer"))
                    {
                        isAdd = true;
                        break;
                    }
                    newMats[a] = render.sharedMaterials[a];
                }
                if (!isAdd)
                {
                    newMats[render.sharedMaterials.Length] = XRayMat;
                    render.sharedMaterials = newMats;
                }
               
            }
        }
    }

    /// <summary>
    /// Does the same outline step for one object; ReShowCharacter uses it for each new skin. A null
    /// object is ignored.
    /// </summary>
    public void AddXRayMat(GameObject newobj)
    {
        Material[] newMats = null;
        Renderer render = null;

            if (newobj != null)
            {
                render = newobj.GetComponent<Renderer>();
                newMats = new Material[render.sharedMaterials.Length + 1];
                bool isAdd = false;
                for (int a = 0; a < render.sharedMaterials.Length; a++)
                {
                    if (render.sharedMaterials[a].name.Contains("outlineplayer"))
                    {
                        isAdd = true;
                        break;
                    }
                    newMats[a] = render.sharedMaterials[a];
                }
                if (!isAdd)
                {
                    newMats[render.sharedMaterials.Length] = XRayMat;
                    render.sharedMaterials = newMats;
                }

        }
    }

    public void RemoveXRayMat()
    {
    }

    public void ResetPlayerShadow()
    {
        // On Worst or Low quality, an existing shadow is only disabled, and no new one is created.
        if (!QualityManager.WillShowFx)
        {
            if (SingletonUnity<RealTimeShadow>.Exists)
                SingletonUnity<RealTimeShadow>.Instance.DisableRealTimeShadow();
            return;
        }

        if (!SingletonUnity<RealTimeShadow>.Exists)
        {
            GameObject realShadowObj = Instantiate(Resources.Load("Items/PlayerRealTimeShadow")) as GameObject;
            RealTimeShadow realTimeShadow = realShadowObj.GetComponent<RealTimeShadow>();
            // The first call builds the shadow from a prefab. Later calls re-enable the existing
            // instance and give it the current renderer list.
            realTimeShadow.Reset(TargetRenderObjList);
        }
        else
        {
            SingletonUnity<RealTimeShadow>.Instance.EnableRealTimeShadow();
            SingletonUnity<RealTimeShadow>.Instance.Reset(TargetRenderObjList);
        }
    }

    public void ReShowCharacter(int index)
    {
        ReShowCharacter(GameDefine.PlayerModelName[index]);
    }
    public void ReShowCharacter(string name)
    {
        // Asking for the skin already shown returns at once, with no new instance.
        if (!string.IsNullOrEmpty(CurSkinName) && CurSkinName.Equals(name))
        {
            return;
        }

        GameObject realCharaObj = Instantiate(Resources.Load(resPath + name)) as GameObject;
        realCharaObj.transform.parent = transform;
        //初始化一次骨骼嘴
        if (BonesTrsDict == null || BonesTrsDict.Count == 0)
        {
            // Filled once on the first skin load and reused for every later skin.
            BonesTrsDict = GetComponentInChildren<TransDicts>().TransDict;
        }
        List<string> CurSkinBonesList = realCharaObj.GetComponent<BoneSave>().list;
        List<Transform> CurSkinBones = new List<Transform>();
        for (int i = 0; i < CurSkinBonesList.Count; i++)
        {
            Transform curBoneTrans;
            if (BonesTrsDict.TryGetValue(CurSkinBonesList[i], out curBoneTrans) && curBoneTrans != null)
            {
                CurSkinBones.Add(curBoneTrans);
            }
            else
            {
                // Bone names not found on the skeleton are logged and left out of the bone array.
                Debug.LogError("Find bone erro=" + CurSkinBonesList[i]);
            }
        }
        SkinnedMeshRenderer r = realCharaObj.GetComponent<SkinnedMeshRenderer>();
        r.bones = CurSkinBones.ToArray();
        r.enabled = true;
        // Bounds keep updating and the animation keeps running off screen, so the rebound skin
        // keeps animating when out of view.
        r.updateWhenOffscreen = true;
        animation.cullingType = AnimationCullingType.AlwaysAnimate;
        //删除原始对象
        if (CurSkinObj != null)
        {
            // Destroy only takes effect at the end of the frame, so the old skin is hidden first
            // to keep two bodies from showing together.
            UnityVersionUtil.SetActiveRecursive(CurSkinObj, false);
            Destroy(CurSkinObj);
        }
        CurSkinObj = realCharaObj;
        CurSkinName = name;
        if (QualityManager.WillShowFx)
        {
            // Slot 0 gets the new skin before ResetPlayerShadow runs below, so the shadow copies
            // it and not the destroyed one. The list needs at least one entry when effects are on.
            TargetRenderObjList[0] = CurSkinObj;
            AddXRayMat(CurSkinObj);
        }

        //复制新人物到阴影列表
        ResetPlayerShadow();
    }
}
