/*
 * Displays one quest objective row in the tracker: its completion icon and color, description,
 * optional marker and status text. Assigning Objective moves the ValueChanged subscription from
 * the old objective to the new one and refreshes the bindings, so changes on the objective redraw
 * the row at once. Icon and color values come from Owner, which must be set before those bindings
 * are read for an active quest. Timed objectives are also refreshed by a half-second poll in
 * Update.
 */
using UnityEngine;

public class XUiC_QuestTrackerObjectiveEntry : XUiController
{
    BaseObjective objective;
    /// <summary>
    /// isBooleanType is recomputed on each Objective assignment. Boolean objectives show an icon in
    /// place of status text.
    /// </summary>
    bool isDirty, isBooleanType;
    float nextRefreshTime;
    XUiC_QuestTrackerObjectiveList owner;

    // Strings available to the current language
    static string optionalKeyword = string.Empty;

    public XUiC_QuestTrackerObjectiveList Owner
    {
        get { return owner; }
        set { owner = value; }
    }
    public BaseObjective Objective
    {
        get { return objective; }
        set
        {
            // Remove handler from old objective
            if (objective != null)
            {
                objective.ValueChanged -= OnObjectiveValueChanged;
            }

            objective = value;

            // Add handler to new objective
            if (objective != null)
            {
                objective.ValueChanged += OnObjectiveValueChanged;
            }

            isDirty = true;

            isBooleanType = objective != null && objective.ObjectiveValueType == BaseObjective.ObjectiveValueTypes.Boolean;

            RefreshBindings(true);
        }
    }

    private void OnObjectiveValueChanged()
    {
        RefreshBindings(true);
    }

    public static string OptionalKeyword
    {
        get
        {
            // Looked up on the first read and cached in a static that every entry shares.
            if (optionalKeyword == string.Empty)
                optionalKeyword = Localization.Get("xuiquestOptional", Localization.QuestPrefix);
            return optionalKeyword;
        }
    }

    public override bool GetBindingValue(ref string value, BindingItem binding)
    {
        bool questAssigned = objective != null;

        switch (binding.FieldName)
        {
            case "hasobjective":
                value = questAssigned.ToString();
                return true;

            case "questicon":
                // The icon is shown only for Boolean objectives whose owning quest is active;
                // every other case gets an empty value.
                if (objective != null && objective.OwnerQuest != null && objective.OwnerQuest.Active)
                {
                    if (isBooleanType)
                        value = objective.Complete ? Owner.completeIconName : Owner.incompleteIconName;
                    else
                        value = string.Empty;
                }
                else
                    value = string.Empty;
                return true;

            case "questcolor":
                if (objective != null && objective.OwnerQuest != null && objective.OwnerQuest.Active)
                    value = objective.Complete ? Owner.completeColor : Owner.incompleteColor;
                else
                    value = string.Empty;
                return true;

            case "questhexcolor":
                // Without an active quest this falls back to a fixed hex tag, while questcolor
                // falls back to empty.
                if (objective != null && objective.OwnerQuest != null && objective.OwnerQuest.Active)
                    value = objective.Complete ? Owner.completeHexColor : Owner.incompleteHexColor;
                else
                    value = "[FFFFFF]";
                return true;

            case "questbool":
                // Returns the literal "xuiNone" when no objective is assigned.
                value = !questAssigned ? "xuiNone" : isBooleanType.ToString();
                return true;

            case "questdescription":
                value = !questAssigned ? string.Empty : objective.Description;
                return true;

            case "optional":
                // An optional objective renders as the localized keyword in parentheses. A
                // required objective, or no objective at all, renders as empty.
                value = !questAssigned ? string.Empty : !objective.Optional ? string.Empty : string.Format("({0})", OptionalKeyword);
                return true;

            case "statustext":
                if (objective != null)
                {
                    if (isBooleanType)
                        value = string.Empty;
                    else
                        value = objective.StatusText;
                }
                else
                    value = string.Empty;
                return true;

            case "renderstatustext":
                // This is the inverse of the Boolean type check, so status text renders for
                // non-Boolean objectives and also when none is assigned.
                if (objective != null && isBooleanType)
                    value = "false";
                else
                    value = "true";
                return true;
        }

        return false;
    }

    private void countChanged(XUiController _sender, OnCountChangedEventArgs _e)
    {
        RefreshBindings(true);
    }

    public override void Update(float _dt)
    {
        // Only timed objectives are polled, at most once per 0.5 s of Time.time. isDirty forces
        // the first poll after an assignment and is then cleared.
        if (objective is ObjectiveTime)
        {
            if (Time.time > nextRefreshTime)
            {
                nextRefreshTime = Time.time + 0.5f;

                RefreshBindings(isDirty);
                isDirty = false;
            }
        }

        base.Update(_dt);
    }
}
