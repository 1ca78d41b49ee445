using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Tester panel (opened from MGDebugHotkey) that shows the boss's phase and hp and each module's
/// hp, refreshed every frame.
/// </summary>
public class MGBossEdit_BossInfo : MonoBehaviour
{
    public MGBossController boss;
    public Text txtInfo;

    void Update()
    {
        if (boss == null || txtInfo == null)
        {
            return;
        }

        StringBuilder sb = new StringBuilder();
        sb.Append("Phase ").Append(boss.currentPhase).Append("  HP ").Append(Mathf.CeilToInt(boss.hp)).Append('/').Append(Mathf.CeilToInt(boss.maxHp));

        foreach (MGBaseModule module in boss.allModules.Values)
        {
            sb.Append('\n').Append(module.moduleId).Append(' ').Append(module.name).Append(": ");
            sb.Append(module.isDead ? "dead" : Mathf.CeilToInt(module.hp) + "/" + Mathf.CeilToInt(module.maxHp));
        }

        txtInfo.text = sb.ToString();
    }
}
