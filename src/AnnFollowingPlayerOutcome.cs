/*
 * Dialogue outcome that, when processed, makes the player create or destroy its Ann follower
 * according to one serialized flag.
 */
using UnityEngine;

[System.Serializable]
public class AnnFollowingPlayerOutcome : DialogueOutcome {

    [SerializeField]
    protected bool annIsFollowing = true;

    #region Properties
    public bool AnnIsFollowing {
        get { return annIsFollowing; }
        set { annIsFollowing = value; }
    }
    #endregion

    /// <summary>
    /// Reaches the player through GameMaster.Instance.Player on every call, so both must be
    /// available when the outcome runs.
    /// </summary>
    public override void processOutcome()
    {
        if (annIsFollowing)
        {
            GameMaster.Instance.Player.CreateAnn();
        }
        else
        {
            GameMaster.Instance.Player.DestroyAnn();
        }
    }

    public override string GetName()
    {
        return annIsFollowing ? "Ann will follow" : "Ann will unfollow";
    }
}
