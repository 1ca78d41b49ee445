// Stand-in for the publisher's analytics reporter (ABIAnalyticManager): it logs the sessions and
// the first-open report it is asked to send; nothing leaves the process.
using UnityEngine;

public class ABIAnalyticManager : MonoBehaviour
{
    public int sessions { get; private set; }

    public void SessionStart()
    {
        sessions++;
        Debug.Log("ABIAnalytic session " + sessions);
    }

    public void FirstOpenReport()
    {
        Debug.Log("ABIAnalytic first open");
    }
}
