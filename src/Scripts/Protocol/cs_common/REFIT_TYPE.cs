/*
 * Gives the three refit kinds the fixed values 0, 1 and 2.
 */
namespace Protocol
{
    // 车辆强化类型（ProtocolMacros.ERT_*），CSReqRefitVehiclePara.bRefitType
    public enum REFIT_TYPE
    {
        ERT_ACCEL = 0,      //加速度强化
        ERT_SPEED = 1,      //极速强化
        ERT_GAS = 2,        //油量强化
    }
}
