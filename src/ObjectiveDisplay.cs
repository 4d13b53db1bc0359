/*
 * Holds an objective's name, a percent figure and a status for display; ObjectiveStatus declares
 * no members.
 */
using UnityEngine;

public enum ObjectiveStatus
{
}

public struct ObjectiveDisplay
{
    public string name;
    public int percent;
    public ObjectiveStatus status;

    public ObjectiveDisplay(string newname, int newpercent, ObjectiveStatus newstatus )
    {
        name = newname;
        percent = newpercent;
        status = newstatus;
    }
};
