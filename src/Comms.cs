/*
 * Defines the comm menu choices, the CommLine record for one spoken line, and a behaviour holding
 * a default line for each kind of message. Every default line here sets only a caption, leaving
 * video, speaker and alignment at their defaults; with no video, CommQueue keeps such a line on
 * the HUD for its caption time rather than for a video's length. CommLine is a struct, so each
 * getter returns a copy of its field, and a caller may change speaker or alignment on that copy
 * without touching the stored line.
 */
using UnityEngine;
using UnityEngine.Video;

public enum CommOption
{
    NONE,
    TAUNT,
    ASK_STATUS,
    REQUEST_LANDING
}

public enum WingCommOption
{
    BREAK_AND_ATTACK,
    FORM_ON_MY_WING
}

/// <summary>
/// An all-default CommLine, with null caption and video, is what CommQueue hands the HUD to clear
/// the comm display once its queue is empty.
/// </summary>
public struct CommLine
{
    public string caption;
    public VideoClip video;
    public string speaker;
    public Alignment alignment;
}

public class Comms : MonoBehaviour
{
    public CommLine tauntline = new CommLine { caption = "You fly like a rock!" };
    public CommLine askstatusline = new CommLine { caption = "What is your status?" };
    public CommLine statusgoodline = new CommLine { caption = "All systems are green." };
    public CommLine requestlandingline = new CommLine { caption = "Requesting permission to land." };
    public CommLine landingwinline = new CommLine { caption = "Permission granted, welcome home." };
    public CommLine breakandattackline = new CommLine { caption = "Break and attack!" };
    public CommLine formonmeline = new CommLine { caption = "Form on my wing." };
    public CommLine yesline = new CommLine { caption = "Roger that." };
    public CommLine attackmytargetline = new CommLine { caption = "Attack my target!" };
    public CommLine helpline = new CommLine { caption = "Help me out here!" };
    public CommLine traitorline = new CommLine { caption = "Traitor! Open fire!" };
    public CommLine friendlyfireline = new CommLine { caption = "Watch your fire!" };
    public CommLine ejectline = new CommLine { caption = "I'm punching out!" };
    public CommLine deadline = new CommLine { caption = "I'm hit, I'm going down!" };
    public CommLine firemissileline = new CommLine { caption = "Missile away!" };

    public CommLine getTauntLine()
    {
        return tauntline;
    }

    public CommLine getAskStatusLine()
    {
        return askstatusline;
    }

    public CommLine getStatusGoodLine()
    {
        return statusgoodline;
    }

    public CommLine getRequestLandingLine()
    {
        return requestlandingline;
    }

    public CommLine getLandingWinLine()
    {
        return landingwinline;
    }

    public CommLine getBreakAndAttackLine()
    {
        return breakandattackline;
    }

    public CommLine getFormOnMeLine()
    {
        return formonmeline;
    }

    public CommLine getYesLine()
    {
        return yesline;
    }

    public CommLine getAttackMyTargetLine()
    {
        return attackmytargetline;
    }

    public CommLine getHelpLine()
    {
        return helpline;
    }

    public CommLine getTraitorLine()
    {
        return traitorline;
    }

    public CommLine getFriendlyFireLine()
    {
        return friendlyfireline;
    }

    public CommLine getEjectLine()
    {
        return ejectline;
    }

    public CommLine getDeadLine()
    {
        return deadline;
    }

    public CommLine getFireMissileLine()
    {
        return firemissileline;
    }
}
