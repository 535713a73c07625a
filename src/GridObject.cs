/*
 * Holds one object on the integer build grid: its position, its scene object and the visuals shown
 * while it is being placed. Turning Buildmode on disables colliders, shows a colored access cube
 * and subscribes to soft-currency changes, which refresh the dashboard and the cube color. Turning
 * it off undoes these, and OnBuildSuccess does that. The Licence property decides the cube color.
 * Ground-layer environment assets can be taken out of the shared register and are handed back on
 * Delete.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GridObject
{
    protected static Settings settings;

    public int X;
    public int Y;
    public int Z;

    public Blocks BlockA = BuildController.Blocks;

    public Vector3 Pos { get; set; }
    public Vector3 Rot { get; set; }
    public GameObject GO;
    public ObjectTypes Type;

    public GameObject AccesCubeGO;
    public Block_Anim_Script Anim;
    public GameObject DashBoardGO;
    private Block_DashBoard dashBoard;

    public List<EnvironmentAsset> environmentAssets; 

    public GridObject(Vector3 pos)
    {
        Pos = pos;
        // The int cast truncates toward zero, so position (2.7, 1.0, -0.5) gives X 2, Y 1 and Z 0.
        X = (int)pos.x;
        Y = (int)pos.y;
        Z = (int)pos.z;

        environmentAssets = new List<EnvironmentAsset>();
    }

    static GridObject()
    {
        settings = Settings.Instance;
    }

    private bool buildmode;

    public virtual bool Buildmode
    {
        get
        {
            return buildmode;
        }
        set
        {
            if (GO != null)
            {
                // The array includes GO's own transform, so a collider on the root is toggled too.
                // Colliders are off during build mode and back on when it ends.
                Transform[] transforms = GO.GetComponentsInChildren<Transform>();
                foreach (Transform T in transforms)
                {
                    if (T.GetComponent<Collider>() != null)
                    {
                        T.GetComponent<Collider>().enabled = !value;
                    }
                }
            }

            buildmode = value;
            displayAccessCube(value);

            // Entering build mode subscribes the handler and leaving unsubscribes it, pairing it
            // with the build-mode session.
            if (value)
            {
                EventAggregator.CashAmountChanged(Currency.Soft).Subscribe(onSoftCountChanged);
            }
            else
            {
                DashBoardGO.GetComponent<PoolObject>().Push();
                EventAggregator.CashAmountChanged(Currency.Soft).Unsubscribe(onSoftCountChanged);
            }
        }
    }

    protected void displayAccessCube(bool value)
    {
        if (value)
        {
            AccesCubeGO = Util.instantiate("Prefabs/Objects/UiObjects/Access_Cube", Pos, Rot);
            setAccessCubeColor(Licence.IsAllowed);
        }
        else
            AccesCubeGO.GetComponent<PoolObject>().Push();
    }

    /// <summary>
    /// Picks the allow or forbid material by the flag, loads it from Resources on each call and
    /// assigns it as the renderer's shared material.
    /// </summary>
    private void setAccessCubeColor(bool value)
    {
        string materialName;
        if (value)
        {
            materialName = "Access_mat_Allow";
        }
        else
        {
            materialName = "Access_mat_Forb";
        }

        Material material = (Material)Resources.Load("Graphics/Materials/3D_Ui_Materials/" + materialName, typeof(Material));
        AccesCubeGO.GetComponent<Renderer>().sharedMaterial = material;
    }

    public virtual void Delete()
    {
        DashBoardGO.GetComponent<PoolObject>().Push();
        unloadEnvironmentAssets();
    }

    public virtual void Draw()
    {
        
    }

    protected void drawDashBoard()
    {
        DashBoardGO = Util.instantiate("Prefabs/Objects/UiObjects/Dashboards/Block_DashBoard", Pos, Vector3.zero);

        if (GO != null)
        {
            DashBoardGO.transform.SetParent(GO.transform.GetChild(0));
            dashBoard = DashBoardGO.GetComponent<Block_DashBoard>();
        }
    }

    public virtual void Redraw()
    {

    }

    public virtual void OnBuildSuccess()
    {
        Buildmode = false;
    }

    protected void onSoftCountChanged()
    {
        dashBoard.UpdateFields();
        setAccessCubeColor(Licence.IsAllowed);
    }

    public bool IsEnoughMoney()
    {
        return World.CurrentCity.Bank.SoftAmount >= Singleton.Singleton<EconomyController>.Instance.PriceToBuild;
    }

    /// <summary>
    /// Any floor above the first passes; Y == 1 passes only once the tutorial allows the first
    /// floor.
    /// </summary>
    public bool IsAllowedByHightRequirement()
    {
        return Singleton.Singleton<TutorialModel>.Instance.IsFirstFloorAllowed || Y > 1;
    }

    /// <summary>
    /// Money is checked before height. A block on Y == 1 with too little soft currency is therefore
    /// denied for RunOutOfMoney, not for the tutorial step.
    /// </summary>
    public virtual Licence Licence
    {
        get
        {
            if (!IsEnoughMoney())
                return global::Licence.Denied(Build.DenyReasons.RunOutOfMoney);

            if (!IsAllowedByHightRequirement())
                return global::Licence.Denied(Build.DenyReasons.TutorialStepSecondFloor);

            return global::Licence.Accepted();
        }
    }

    /// <summary>
    /// Takes the asset at the given cell, or at this object's own cell when point is null, into
    /// this object's list and hides it. It then clears every register cell the asset covers, so a
    /// multi-cell asset is taken once even when several of its cells are scanned.
    /// </summary>
    public void storeEnvironmentAsset(IntVector3 point = null)
    {
        IntVector3 position;
        if (point == null)
        {
            position = new IntVector3(X, Y, Z);
        }
        else
        {
            position = new IntVector3(point.X, point.Y, point.Z);
        }

        EnvironmentAssets environmentAssets = Singleton.Singleton<EnvironmentRegister>.Instance.environmentAssets;
        if (environmentAssets[position.X, position.Y, position.Z] != null)
        {
            this.environmentAssets.Add(environmentAssets[position.X, position.Y, position.Z]);
            environmentAssets[position.X, position.Y, position.Z].Display(false);
            foreach (IntVector3 singlePosition in environmentAssets[position.X, position.Y, position.Z].Positions)
            {
                environmentAssets[singlePosition.X, singlePosition.Y, singlePosition.Z] = null;
            }
        }
    }

    /// <summary>
    /// Reverses storeEnvironmentAsset: writes the asset back into each cell it covers, removes it
    /// from the list and shows it again.
    /// </summary>
    private void unloadEnvironmentAsset(EnvironmentAsset asset)
    {
        if (asset == null)
            return;

        EnvironmentAssets environmentAssets = Singleton.Singleton<EnvironmentRegister>.Instance.environmentAssets;
        foreach (IntVector3 position in asset.Positions)
        {
            environmentAssets[position.X, position.Y, position.Z] = asset;
        }
        this.environmentAssets.Remove(asset);
        asset.Display(true);
    }

    /// <summary>
    /// Only ground-layer objects scan. They cover the 5 by 5 cells from X-2 to X+2 and Z-2 to Z+2
    /// on layer 1, 25 calls in all.
    /// </summary>
    public void storeEnvironmentAssets()
    {
        if (Y != 1)
            return;

        for (int x = X - 2; x <= X + 2; x++)
        {
            for (int z = Z - 2; z <= Z + 2; z++)
            {
                storeEnvironmentAsset(new IntVector3(x, 1, z));
            }
        }
    }

    public void unloadEnvironmentAssets()
    {
        // Walks backwards because each unload removes its asset from this list.
        for (int i = environmentAssets.Count - 1; i >= 0; i--)
        {
            unloadEnvironmentAsset(environmentAssets[i]);
        }
    }
}
