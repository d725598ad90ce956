/*
 * Puts the player vehicle into a ghost state: it calls SetGhostState, replaces the materials of
 * the car's animated meshes with ghostMat and lowers music and effect volumes. PlayEffects gathers
 * the mesh list and its original materials lazily on first use. Update plays a GhostEnd blink when
 * four seconds remain. StopEffects puts the original materials back, restores the volumes, reports
 * cars passed and clears the cache so the next activation rescans the car.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ssUtility;

public class GhostBuffer : BufferItem
{
    public Material ghostMat;

    /// <summary>
    /// Null means the car has not been scanned yet; the getter fills this list and
    /// originalMatsArray together.
    /// </summary>
    private List<GameObject> _playerCarMeshes = null;
    BufferAdded uiBufferAdded = null;
    /// <summary>
    /// Original materials per mesh, stored at the same index as that mesh in _playerCarMeshes.
    /// </summary>
    List<Material[]> originalMatsArray = new List<Material[]>();

    /// <summary>
    /// Life on the previous frame; starting at 99 keeps the four-second check from firing before a
    /// real value is recorded.
    /// </summary>
    private float lastLife = 99;
    public override EBufferType Type
    {
        get { return EBufferType.EBT_GHOST; }
    }

    private List<GameObject> playerCarMesh
    {
        get
        {
            // Scanning here, before PlayEffects swaps any material, captures the original
            // materials. A refresh while active reuses the cache and so keeps those originals.
            if (null == _playerCarMeshes)
            {
                _playerCarMeshes = new List<GameObject>();
                Transform trans = ssPlayerVehicle.Instance.meshWithAnimTrans;
                GetRenders(ref _playerCarMeshes, ref originalMatsArray, trans);
            }

            return _playerCarMeshes;
        }
        set
        {
            _playerCarMeshes = value;
        }
    }

    private void GetRenders(ref List<GameObject> tempObj, ref List<Material[]> tempMats, Transform tempTrans)
    {
        // Collects only nodes that have a renderer and an animation with more than one clip and at
        // least one material.
        if (tempTrans.GetComponent("Renderer") != null && tempTrans.GetComponent("Animation") != null)
        {
            Animation tempAniCom = tempTrans.GetComponent<Animation>();
            if (tempAniCom.GetClipCount() > 1 && tempTrans.renderer.materials.Length > 0)
            {
                tempObj.Add(tempTrans.gameObject);

                Material[] tempMat = new Material[tempTrans.renderer.materials.Length];
                for (int i = 0; i < tempMat.Length; i++)
                {

                    tempMat[i] = tempTrans.renderer.materials[i];

                }
                // Added in the same order as tempObj, which keeps the two lists index-aligned.
                tempMats.Add(tempMat);
            }
        }

        // Recurses into every child, so nested meshes are found too.
        int childNum = tempTrans.GetChildCount();

        if (childNum > 0)
        {
            for (int i = 0; i < childNum; i++)
            {
                GetRenders(ref tempObj, ref tempMats, tempTrans.GetChild(i).transform);
            }
        }
    }

    BufferAdded UIiBufferAdded
    {
        get {
            if(uiBufferAdded == null)
            {
                uiBufferAdded = ssGameWorld.Instance.uiBufferAdded;
            }
            return uiBufferAdded;
        }
    }

    protected override void Update()
    {
        base.Update();
        if (BActive)
        {
            // Fires once when life crosses 4 s, for example going from 4.02 to 3.99; a refresh
            // that raises life above 4 s lets it fire again.
            if (BufferLife <= 4.0f && lastLife > 4.0f)
            {
                OnTriggerTwinkle();
            }
            lastLife = BufferLife;
        }
    }

    private void OnTriggerTwinkle()
    {
        // Uses the field rather than the property so a blink never triggers a scan.
        if (_playerCarMeshes == null)
        {
            return;
        }
        for (int i = 0; i < _playerCarMeshes.Count; i++)
        {
            if (_playerCarMeshes[i])
            {
                _playerCarMeshes[i].animation.Play("GhostEnd");
                _playerCarMeshes[i].animation["GhostEnd"].speed = 0.85f;
            }
        }
    }

    protected override void PlaySound(Vector3 eventPos)
    {
        base.PlaySound(eventPos);
        if(EnableSound)
        {
            // StopEffects restores both volumes to 1.0.
            ssAudioManager.BgmVolume = 0.6f;
            ssAudioManager.SfxVolume = 0.6f;
        }
    }

    public override void PlayEffects(ssVehicle TheVehicle, Vector3 eventPos, FloatCrypto bufferLife = null)
    {
        base.PlayEffects(TheVehicle, eventPos, bufferLife);

        if (mEnableEffect.Value)
        {
            AccumTime = 0;

            if (GameDataStaticMgr.Instance != null)
            {
                bufferGain.GhostPassCarNum = GameDataStaticMgr.Instance.mGainThisGame.GhostPassCarNum;
            }

            Target.SetGhostState(true);
            // Reading playerCarMesh here performs the scan before the materials are replaced.
            foreach (GameObject obj in playerCarMesh)
            {
                Material[] newMats = new Material[obj.renderer.materials.Length];
                for (int i = 0; i < obj.renderer.materials.Length; i++)
                {
                    newMats[i] = ghostMat;
                }
                obj.renderer.materials = newMats;
                // Stops a blink left over from an earlier activation.
                obj.animation.Stop("GhostEnd");
            }
        }
    }

    public override void StopEffects()
    {
        if (mEnableEffect.Value)
        {
            ssAudioManager.BgmVolume = 1.0f;
            ssAudioManager.SfxVolume = 1.0f;
            
            // Gain is reported only while the buffer is still active.
            if (GameDataStaticMgr.Instance != null && BActive)
            {
                GameDataStaticMgr.AddItemEffectInfo(Type, AccumTime, GameDataStaticMgr.Instance.mGainThisGame.GhostPassCarNum - bufferGain.GhostPassCarNum);
            }
            
            if (Target != null)
            {
                Target.SetGhostState(false);
            }
            
            if (_playerCarMeshes != null)
            {
                for (int i = 0; i < _playerCarMeshes.Count; i++)
                {
                    if (_playerCarMeshes[i] != null)
                    {
                        // Index i refers to the same mesh in both lists, so each mesh gets its own
                        // original materials back.
                        _playerCarMeshes[i].renderer.materials = originalMatsArray[i];
                        _playerCarMeshes[i].animation.Stop("GhostEnd");
                    }
                }
            }
            
            originalMatsArray.Clear();
            // Cleared so the next activation scans the car again.
            _playerCarMeshes = null;
            
            
            // Calls RemindPassInOut(false) on the in-game menu when the UI marks ghost as active
            // and GhRemindAct is not set; both flags are then cleared.
            if(UIiBufferAdded != null && !UIiBufferAdded.GhRemindAct && uiBufferAdded.IsGhost)
            {
                MenuComponent<MenuInGame>.Instance.RemindPassInOut(false);
            }
            if (uiBufferAdded != null)
            {
                UIiBufferAdded.GhRemindAct = false;
                UIiBufferAdded.IsGhost = false;
            }
        }

        
        base.StopEffects();
    }
}
