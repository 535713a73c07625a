using UnityEngine;
using System.Collections;
using System;
using Singleton;

public class GoalView : MonoBehaviour
{
	[SerializeField] GoalController controller;					// Ссылка на контроллер, временный ход 
	public GameObject[] GoalsGOs = new GameObject[3];			// Три вьюхи на задание
	private System.Action onEnable;

	public TextTypeGoalView textTypeGoalView;					// Ссылка на вьюху где вместо прогресса только текст
	public ProgressTypeGoalView progressTypeGoalView;			// Ссылка на вьюху с полоской прогресса и только текстом
	public ProgressTypeGoalStagedView progressTypeGoalStagedView;// Ссылка на вьюху с полоской прогресса и текстом и прогрессом в виде (10/10)
    public Animator Animator;

    private GameObject ActiveGoalGO;
    private Coroutine playing;
    public static GoalView Instance;

	public void Awake()
	{
		Instance = this;
	}

	/// <summary>
	/// Показывает конкретную вьюху, по имени, в зависимости от String Id
	/// </summary>
    public void DisplayGoalGO(string name)
    {
        foreach (var element in GoalsGOs)
        {
            // Matches by GameObject name; every non-matching view is hidden. When nothing matches,
            // ActiveGoalGO keeps its previous value.
            if (element.name == name)
            {
                element.SetActive(true);
                ActiveGoalGO = element;
            }
            else
                element.SetActive(false);
        }
    }

   public void HideActiveGoalGO()
    {
        // Throws if DisplayGoalGO never found a match.
        ActiveGoalGO.SetActive(false);
    }

    // Проигрывает IdleAnim
    public void PlayAnIdle()
    {
        // Skips Idle when the next step has its own completion animation, so the two do not clash.
        var currentId = TutorialModel.Instance.CurrentStepModel.ID;
        //проверяет, есть ли следующий шаг с видео, чтобы не прогрунть idle анимирование
        if (currentId + 1 < TutorialModel.Instance.Steps.Length
            && !TutorialModel.Instance.Steps[currentId + 1].hasCompleteAnimation)
            Animator.Play("Idle");
    }

    // Проигрывает анимирование, взять при завершении цель
	IEnumerator PlayAndWaitForEnd(string animationName, bool mayCompleteStep = false)
    {
       
        Animator.Play(animationName);
        // Fixed wait assumed to cover the animation length.
        yield return new WaitForSeconds(1.3f);
        PlayAnIdle();
        if (mayCompleteStep)
        {
            HideActiveGoalGO();
            controller.OnGoalShown();
        }

    }

	public void Play(string animName, bool mayCompleteStep = false)
	{
		Action action = () =>
		{
			// An earlier run still waiting stops, so it neither plays Idle over this one nor
			// completes the step again.
			if (playing != null)
				StopCoroutine(playing);
			playing = StartCoroutine(PlayAndWaitForEnd(animName,mayCompleteStep));
		};

		if (isActiveAndEnabled)
		{
			action();
		}
		else
		{
			// Coroutines cannot start on an inactive object, so the request is queued and run once
			// on enable.
			onEnable += action;
		}
    }

	void OnEnable()
	{
		if (onEnable != null)
		{
			onEnable();
			onEnable = null;
		}
	}
}
