using UnityEngine;

/// <summary>
/// Login prizes by day: prizes[d] is the number of weapon frames the login of day d (0-based)
/// gives. The player owns initWeaponFrame frames from the start.
/// </summary>
[CreateAssetMenu(fileName = "LoginPrizeCfg", menuName = "Data/LoginPrizeCfg", order = 0)]
public class LoginPrizeCfg : ScriptableObject {
    public int initWeaponFrame;
    public int[] prizes;

    /// <summary>
    /// The day (0-based) whose login gives the n-th frame beyond the initial ones (n from 1);
    /// 0 when no day gives it.
    /// </summary>
    public int GetFrameCfg(int n) {
        int count = 0;
        for (int day = 0; day < prizes.Length; day++) {
            count += prizes[day];
            if (n >= 1 && count >= n) {
                return day;
            }
        }
        return 0;
    }

    /// <summary>
    /// The initial frames plus those the first prizeCount days give.
    /// </summary>
    public int GetInitWeaponFrameNum(int prizeCount) {
        int num = initWeaponFrame;
        for (int day = 0; day < prizeCount && day < prizes.Length; day++) {
            num += prizes[day];
        }
        return num;
    }
}
