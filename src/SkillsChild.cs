/*
 * Empty view type for the skills child, relying on BaseView alone.
 */
using UnityEngine;

public class SkillsChild : BaseView
{
}
