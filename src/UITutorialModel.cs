/*
 * Keeps a list of registered targets for each tutorial step and remembers steps that were asked
 * for before they had any target. When Get finds a step empty, it marks the step deferred. A later
 * Add for that step dispatches the show signal with the new target until StepCleared removes the
 * mark.
 */
using System.Collections.Generic;

public class UITutorialModel
{
    private Dictionary<UITutorialStep, List<UITutorialRegisterTargetVO>> Steps = new Dictionary<UITutorialStep, List<UITutorialRegisterTargetVO>>();

    private HashSet<UITutorialStep> DeferredSteps = new HashSet<UITutorialStep>();

    [Inject]
    public UITutorialShowTargetSignal UITutorialShowTargetSignal { get; set; }

    public void StepCleared(UITutorialStep step)
    {
        if (DeferredSteps.Contains(step))
        {
            DeferredSteps.Remove(step);
        }
    }

    public void Add(UITutorialStep step, UITutorialRegisterTargetVO vo)
    {
        List<UITutorialRegisterTargetVO> stepList = GetStepList(step);
        for (int i = 0; i < stepList.Count; i++)
        {
            UITutorialRegisterTargetVO target = stepList[i];
            // Entries whose ArrowTarget is null are dropped before the new one is added. The index
            // is decremented so the element that shifted into place is not skipped.
            if (target.ArrowTarget == null)
            {
                stepList.RemoveAt(i);
                i--;
            }
        }
        stepList.Add(vo);
        if (DeferredSteps.Contains(step))
        {
            UITutorialShowTargetSignal.Dispatch(vo);
        }
    }

    private List<UITutorialRegisterTargetVO> GetStepList(UITutorialStep step)
    {
        List<UITutorialRegisterTargetVO> value = null;
        if (!Steps.TryGetValue(step, out value))
        {
            value = new List<UITutorialRegisterTargetVO>();
            Steps.Add(step, value);
        }
        return value;
    }

    public List<UITutorialRegisterTargetVO> Get(UITutorialStep step)
    {
        List<UITutorialRegisterTargetVO> stepList = GetStepList(step);
        if (stepList.Count == 0)
        {
            // An empty list marks the step deferred, so the next Add for it dispatches the new
            // target.
            DeferredSteps.Add(step);
        }
        return stepList;
    }

    public List<UITutorialRegisterTargetVO> GetDeferred(UITutorialStep step)
    {
        // A step that is not deferred gets a fresh empty list; otherwise the step's live list is
        // returned.
        List<UITutorialRegisterTargetVO> result = new List<UITutorialRegisterTargetVO>();
        if (DeferredSteps.Contains(step))
        {
            result = Get(step);
        }
        return result;
    }

    public void Clear()
    {
        // Only the target lists are reset; deferred steps stay marked.
        Steps = new Dictionary<UITutorialStep, List<UITutorialRegisterTargetVO>>();
    }
}
