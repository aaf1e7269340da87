/*
 * Singleton holding a single private step counter and no behavior.
 */
using UnityEngine;

public class TutorialManager : SingletonMono<TutorialManager>
{
    private int currentStep;
}
