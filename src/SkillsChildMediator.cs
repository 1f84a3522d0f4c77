/*
 * Logs when the skills child mediator registers, then runs base registration.
 */
using strange.extensions.mediation.impl;
using UnityEngine;

public class SkillsChildMediator : Mediator
{
    public override void OnRegister()
    {
        Debug.Log("Skills child on register");

        base.OnRegister();
    }
}
