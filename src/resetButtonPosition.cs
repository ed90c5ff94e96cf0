/*
 * An animator state behaviour that overrides no callbacks, so only base behaviour applies.
 */
using UnityEngine;

public class resetButtonPosition : StateMachineBehaviour
{
}
