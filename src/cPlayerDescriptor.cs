/*
 * Holds the settings for one player slot (name, size, speed, colour, control type and mesh) and
 * turns them into gameplay numbers. GetMoveSpeed and GetRadius map enum choices to fixed values,
 * and Deserialize fills the fields from a key/value section string. RecreatePlayer swaps the live
 * cPlayer in pPlayer for a fresh one while keeping its mesh. This only happens when that player is
 * still listed in cGame.Players.
 */
using UnityEngine;
using System;

public class cPlayerDescriptor
{
    public string Name = "Player";
    public ePlayerRadius Radius	= ePlayerRadius.NORMAL;
    public ePlayerSpeed Speed = ePlayerSpeed.USE_RADIUS;
    public byte ColorIndex = 1; 
    public BrushCtrl CtrlType = BrushCtrl.AI_NORMAL;   
    public ePlayerMesh MeshType = ePlayerMesh.Roller;
    public bool bActive = false;
    public cPlayer pPlayer;

    public cPlayerDescriptor(ePlayerRadius mRadius = ePlayerRadius.NORMAL,
        ePlayerSpeed mSpeed = ePlayerSpeed.USE_RADIUS,
        byte mColorIndex = 1,
        BrushCtrl mCtrlType = BrushCtrl.AI_NORMAL,
        ePlayerMesh MeshIdx = ePlayerMesh.Roller,
        bool Active = false)
    {
        Name = "Player";
        Initialize(mRadius, mSpeed, mColorIndex, mCtrlType, MeshIdx, Active);
    }

    public void Initialize(
        ePlayerRadius mRadius,
        ePlayerSpeed mSpeed,
        byte mColorIndex,
        BrushCtrl mCtrlType,
        ePlayerMesh MeshIdx = ePlayerMesh.Roller,
        bool Active = false)
    {
        ColorIndex = mColorIndex;
        CtrlType = mCtrlType;
        MeshType = MeshIdx;
        bActive = Active;
        Radius = mRadius;
        Speed = mSpeed;
    }

    public bool IsAI()
    {
        return (CtrlType == BrushCtrl.AI_EASY ||
            CtrlType == BrushCtrl.AI_NORMAL ||
            CtrlType == BrushCtrl.AI_HARD);
    }

    public bool IsLocalHuman()
    {
        // This compares enum ordinals, so any BrushCtrl value declared at or before HUMAN_4 counts
        // as a local human; reordering the enum changes the result.
        return (CtrlType <= BrushCtrl.HUMAN_4);
    }

    public bool IsRemote()
    {
        return CtrlType == BrushCtrl.NETWORK;
    }

    public bool HasOwner()
    {
        return true;
    }

    public float GetMoveSpeed()
    {
        ePlayerSpeed mSpeed = this.Speed;
        // USE_RADIUS derives speed from size: SMALL gives FAST (21), NORMAL gives NORMAL (16) and
        // BIG gives SLOW (10). Any other speed or radius falls through to 16.
        if (this.Speed == ePlayerSpeed.USE_RADIUS)
        {
            switch (this.Radius)
            {
                case ePlayerRadius.SMALL:
                    mSpeed = ePlayerSpeed.FAST;
                    break;
                case ePlayerRadius.NORMAL:
                    mSpeed = ePlayerSpeed.NORMAL;
                    break;
                case ePlayerRadius.BIG:
                    mSpeed = ePlayerSpeed.SLOW;
                    break;
            }
        }
        switch (mSpeed)
        {
            case ePlayerSpeed.FAST:
                return 21.0f;
            case ePlayerSpeed.NORMAL:
                return 16.0f;
            case ePlayerSpeed.SLOW:
                return 10.0f;
        }
        return 16.0f;
    }

    public float GetRadius()
    {
        switch (Radius)
        {
            case ePlayerRadius.SMALL:
                return 1.0f;
            case ePlayerRadius.NORMAL:
                return 2.2f;
            case ePlayerRadius.BIG:
                return 4.0f;
        }
        // Any radius value other than the three listed gets the NORMAL size of 2.2.
        return 2.2f;
    }

    public void RecreatePlayer()
    {
        if (pPlayer == null)
            return;

        // The slot index is taken from the player list; a player not in the list leaves everything
        // unchanged.
        int idx = cGame.Players.IndexOf(pPlayer);
        if (idx < 0)
            return;

        // The new player is built and the mesh is reparented onto it before the old object is
        // destroyed, so the mesh is no longer a child and is not destroyed along with it.
        cPlayer NewPlayer = cGame.CreatePlayer(idx, false);
        NewPlayer.mTransform.parent = cGame.Game.ParentPlayersObject;
        NewPlayer.PlayerMesh = pPlayer.PlayerMesh;
        NewPlayer.PlayerMesh.parent = NewPlayer.mTransform;
        NewPlayer.PlayerMesh.localPosition = Vector3.zero;
        NewPlayer.PlayerMesh.localRotation = Quaternion.identity;
        GameObject.Destroy(cGame.Players[idx].gameObject);
        cGame.Players[idx] = NewPlayer;
        // Initialize runs after the list entry is replaced, receiving this descriptor and the slot
        // index as a byte.
        NewPlayer.Initialize(this, (byte)idx);
    }

    public static string GetSpriteNameOfMeshType(ePlayerMesh MeshType)
    {
        string st = MeshType.ToString();
        // This keeps the text after the first '.'. When there is no dot, IndexOf returns -1 and
        // Substring(0) keeps the whole name, so Roller gives "Player_Roller".
        return "Player_" + st.Substring(st.IndexOf('.') + 1);
    }

    public void Deserialize( string sSection )
    {
        Tools.ParseKey_String(sSection, "Name", ref Name, 0, "=,()'");
        int idx = 0;

        // A key that fails to parse leaves the matching field unchanged; idx is reused for both
        // integer keys.
        if (Tools.ParseKey_Int(sSection, "Mesh", ref idx))
        {
            MeshType = (ePlayerMesh)idx;
        }
        if ( Tools.ParseKey_Int(sSection, "Color", ref idx) )
        {
            ColorIndex = (byte)idx;
        }
        string value = string.Empty;
        if (Tools.ParseKey_String(sSection, "Radius", ref value))
        {
            value = value.Trim();
            for (int i = 0; i < (int)ePlayerRadius.NONE; ++i)
            {
                // The first enum value, in declaration order, whose name ends with the trimmed
                // text is taken; if none matches, Radius keeps its previous value.
                if (((ePlayerRadius)i).ToString().EndsWith(value))
                {
                    Radius = (ePlayerRadius)i;
                    break;
                }
            }
        }
        if (Tools.ParseKey_String(sSection, "Speed", ref value))
        {
            value = value.Trim();
            for (int i = 0; i < (int)ePlayerSpeed.NONE; ++i)
            {
                if (((ePlayerSpeed)i).ToString().EndsWith(value))
                {
                    Speed = (ePlayerSpeed)i;
                    break;
                }
            }
        }
        if (Tools.ParseKey_String(sSection, "AI", ref value))
        {
            value = value.Trim();
            // Unlike Radius and Speed, an AI key whose text matches no BrushCtrl name resets the
            // control type to HUMAN_1 rather than keeping the old one.
            CtrlType = BrushCtrl.HUMAN_1;
            for (int i = 0; i < (int)BrushCtrl.NONE; ++i)
            {
                if (((BrushCtrl)i).ToString().EndsWith(value))
                {
                    CtrlType = (BrushCtrl)i;
                    break;
                }
            }
        }
    }
};
