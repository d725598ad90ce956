/*
 * Gives a gold coin a weighted random model and value on Start. Each pickup also counts as a
 * collected gold brick, on top of the normal coin pickup.
 */
using UnityEngine;

public class ssBigCoin : ssGoldCoin {
    public GameObject[] coinTemplates;

    public int[] coinProbality = new int[] { 50, 30, 20 };

    public int[] coinValues = new int[] { 10, 20, 30 };

    protected GameObject coinObject;

    protected override void Start() {
        base.Start();
        // With one to three templates, template i is picked with chance coinProbality[i] over the
        // sum of the weights used. With any other count, no model is added and CoinValue keeps its
        // current value.
        if (coinTemplates != null && coinTemplates.Length >= 1 && coinTemplates.Length <= 3) {
            int probSum = 0;
            for (int i = 0; i < coinTemplates.Length; i++)
                probSum += coinProbality[i];

            // With weights 50, 30, 20, the index is 0 to 99. An index of 60 leaves 10 after the
            // first weight and -20 after the second, so the second template and value 20 are
            // chosen.
            int index = Random.Range(0, probSum);
            for (int i = 0; i < coinTemplates.Length; i++) {
                index -= coinProbality[i];
                if(index < 0) {
                    coinObject = (GameObject)Instantiate(coinTemplates[i], ssUtil.ZeroVect, ssUtil.IdentityQuat);
                    coinObject.transform.parent = gameObject.transform.FindChild("GoldCoin").transform;
                    coinObject.transform.localPosition = ssUtil.ZeroVect;
                    coinObject.transform.localRotation = ssUtil.IdentityQuat;
                    CoinValue = coinValues[i];
                    break;
                }
            }
        }
    }

    protected override void Update() {
        base.Update();
    }

    protected override void Affect(ssVehicle TheVehicle) {
        base.Affect(TheVehicle);
        ssScoreMgr.Instance.ReportParam.CollectedGoldBrickNum++;
    }
}
