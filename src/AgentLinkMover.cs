/*
 * Takes over off-mesh-link traversal for a NavMeshAgent. A Start coroutine polls every frame, and
 * when the agent is on a link it runs a straight move or a parabolic jump to the link's end, then
 * hands control back with CompleteOffMeshLink. During the arc, the Enemy on the first child is
 * marked as jumping. Once the agent is off the link, that Enemy is set back to moving toward the
 * player.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.AI;

public enum OffMeshLinkMoveMethod { NormalSpeed, Parabola }

[RequireComponent (typeof (NavMeshAgent))]
public class AgentLinkMover : MonoBehaviour 
{
    public OffMeshLinkMoveMethod method = OffMeshLinkMoveMethod.Parabola;

    private Enemy enemyScript;

    IEnumerator Start () 
    {
        NavMeshAgent agent = GetComponent<NavMeshAgent>();
        // With manual traversal, the agent waits at each link until CompleteOffMeshLink is called.
        agent.autoTraverseOffMeshLink = false;

        enemyScript = transform.GetChild(0).GetComponent<Enemy>();

        while (true)
        {
            if (agent.isOnOffMeshLink)
            {
                if (method == OffMeshLinkMoveMethod.NormalSpeed)
                    yield return StartCoroutine(NormalSpeed(agent));
                else if (method == OffMeshLinkMoveMethod.Parabola)
                    yield return StartCoroutine(Parabola(agent, 2.0f, 0.5f));
                agent.CompleteOffMeshLink();
            }
            else
            {
                if(enemyScript.state == Enemy.enemyState.jump)
                    enemyScript.state = Enemy.enemyState.moveToPlayer;
            }
            yield return null;
        }
    }

    IEnumerator NormalSpeed (NavMeshAgent agent) 
    {
        OffMeshLinkData data = agent.currentOffMeshLinkData;
        Vector3 endPos = data.endPos + Vector3.up * agent.baseOffset;

        while (agent.transform.position != endPos) 
        {
            agent.transform.position = Vector3.MoveTowards (agent.transform.position, endPos, agent.speed * Time.deltaTime);
            yield return null;
        }
    }

    IEnumerator Parabola (NavMeshAgent agent, float height, float duration) 
    {
        OffMeshLinkData data = agent.currentOffMeshLinkData;
        Vector3 startPos = agent.transform.position;
        Vector3 endPos = data.endPos + Vector3.up * agent.baseOffset;

        float normalizedTime = 0.0f;
        while (normalizedTime < 1.0f) 
        {
            // The term 4h·(t − t²) is zero at both ends and peaks at h halfway. With height 2 at t
            // = 0.5, the offset is 4·2·0.25 = 2.
            float yOffset = height * 4.0f * (normalizedTime - normalizedTime * normalizedTime);
            agent.transform.position = Vector3.Lerp (startPos, endPos, normalizedTime) + yOffset * Vector3.up;
            normalizedTime += Time.deltaTime / duration;
            enemyScript.state = Enemy.enemyState.jump;
            yield return null;
        }
    }
}
