/*
 * Starts a dialogue when the player enters, unless a fight popup or another dialogue is already
 * active. Entry makes a patrolling NPC in the same hierarchy wait, pushes the player back, and
 * switches the game to the DIALOGUE state. It also clears text popups, disables the player, and
 * passes the dialogue to the dialogue GUI 0.2 seconds later. When this trigger has end behaviour
 * set, it subscribes to the dialogue's end event so it can play particles and turn off its
 * GameObject.
 */
using UnityEngine;

public class DialogueTrigger : MapTrigger
{
    [SerializeField]
    private Dialogue mainDialogue;

    [SerializeField]
    private bool destroyAfter;

    /// <summary>
    /// Driven by the destroyAfter flag. At the end of the dialogue it turns this GameObject off
    /// instead of destroying it.
    /// </summary>
    private bool DeactivateAfter
    {
        get
        {
            return destroyAfter;
        }
    }

    [SerializeField]
    private GameObject spawnParticleAfter;

    [SerializeField]
    private bool particlesAreObjectToEnable;

    float timeToHoldPatroling = 3f;

    public void OnDialogueEnd()
    {
        if (spawnParticleAfter != null)
        {
            spawnThenDestroyParticles();
        }

        if (DeactivateAfter)
        {
            DeactivateDialogueObject();
        }
    }

    /// <summary>
    /// Entry point for starting a given dialogue from code. It returns without changes during a
    /// fight popup or dialogue. Otherwise it replaces the stored dialogue and end flag before
    /// starting.
    /// </summary>
    public void StartDialogue(Dialogue _dialogue, bool _destroyAfter)
    {
        if(GameMaster.Instance.GetGameState() == GameMaster.GameState.FIGHT_POPUP || GameMaster.Instance.GetGameState() == GameMaster.GameState.DIALOGUE)
        {
            return;
        }
        mainDialogue = _dialogue;
        destroyAfter = _destroyAfter;
        StartDialogue();
    }

    public void StartDialogue()
    {
        if (GameGUIController.Instance.DialoguesGUI != null)
        {
            GameMaster.Instance.SetGameState(GameMaster.GameState.DIALOGUE);
            TextPopperSpawner.Instance.DestroyAll();
            // When this object is also a fight NPC, that NPC is told which dialogue it owns before
            // the dialogue is shown.
            FightNPC fightNPC = gameObject.GetComponent<FightNPC>();
            if (fightNPC != null)
            {
                fightNPC.setDialogueOwner(mainDialogue);
            }
            StartCoroutine(startDialogueDelayed());

            if (DeactivateAfter || spawnParticleAfter != null)
            {
                mainDialogue.DialogueEnd += OnDialogueEnd;
            }
        }
        else
        {
            Debug.LogWarning("DialogueController does not exists");
        }

    }

    /// <summary>
    /// The state check is repeated here because the parameterless StartDialogue has no state guard
    /// of its own.
    /// </summary>
    protected override void playerEntered(GameObject _player)
    {
        if(GameMaster.Instance.GetGameState() == GameMaster.GameState.FIGHT_POPUP || GameMaster.Instance.GetGameState() == GameMaster.GameState.DIALOGUE)
        {
            return;
        }
        SearchForPatrollingNPCAndDisable();
        ShiftBackPlayer(GameMaster.Instance.Player.gameObject);
        StartDialogue();
    }

    private void DeactivateDialogueObject()
    {
        gameObject.SetActive(false);
    }

    private void DestroyDialogueObject()
    {
        FightNPC fightNPC = gameObject.GetComponent<FightNPC>();
        if (fightNPC != null)
        {
            Destroy(this);
            collider.enabled = false;
            for (int i = 0; i < transform.childCount; i++)
            {
                Destroy(transform.GetChild(i).gameObject);
            }
        }
        else
        {
            Destroy(gameObject);
        }
    }

    private void SearchForPatrollingNPCAndDisable()
    {
        // Climbs to the hierarchy root and searches downward from there. A patrol component on a
        // parent or sibling object is therefore found, not only one under this object.
        Transform t = this.transform;
        while (t != null)
        {
            if (t.parent != null)
            {
                t = t.parent;
            }
            else
            {
                NPCPatrolingAttribute npcPatrol = t.GetComponentInChildren<NPCPatrolingAttribute>();
                if (npcPatrol != null)
                {
                    npcPatrol.Wait(timeToHoldPatroling);
                }
                break;
            }
        }
    }

    System.Collections.IEnumerator startDialogueDelayed()
    {
        GameMaster.Instance.Player.Disable(false);

        yield return new WaitForSeconds(0.2f);

        GameGUIController.Instance.DialoguesGUI.processDialogue(mainDialogue);
    }

    /// <summary>
    /// Either detaches and enables the assigned object in place, or spawns a copy half a unit above
    /// this trigger. It then attaches an auto-destroy component, timed to the particle system's
    /// duration or to 5 seconds for a legacy emitter.
    /// </summary>
    void spawnThenDestroyParticles()
    {
        GameObject particleObject = null;

        if (particlesAreObjectToEnable)
        {
            particleObject = spawnParticleAfter;
            // A detached object stays active when this GameObject is turned off right after the
            // dialogue ends.
            particleObject.transform.parent = null;
            particleObject.SetActive(true);
        }
        else
        {
            particleObject = (GameObject)GameObject.Instantiate(spawnParticleAfter);
            particleObject.name = "TempParticles";
            particleObject.transform.position = this.gameObject.transform.position + Vector3.up * 0.5f;
        }

        AutodestroyObject autodestroyer = particleObject.AddComponent<AutodestroyObject>();

        if (particleObject.particleSystem != null)
        {
            particleObject.particleSystem.Play();
            autodestroyer.TimeToDestroy = particleObject.particleSystem.duration;
        }
        else if (particleObject.particleEmitter != null)
        {
            particleObject.particleEmitter.Emit();
            autodestroyer.TimeToDestroy = 5f;
        }
        
        autodestroyer.startDestroy();
    }
}
