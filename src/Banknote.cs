/*
 * A gold coin that, after each Reset, homes to the player once visible, without needing magnet
 * mode.
 */
using UnityEngine;

public class Banknote : ssGoldCoin {
    protected override void Start() {
        base.Start();
    }
    public override void Reset() {
        base.Reset();
        bInMagneticState = true;
    }
}
