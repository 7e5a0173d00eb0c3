/*
 * Pages through a list of tutorial sprites shown on one UI image, driven by next and previous
 * buttons. Awake finds the image and both buttons by object name, shows the sprite at the current
 * index, then sets which buttons can be clicked. NextStep and PreviousStep move the index by one
 * within the list and refresh the buttons.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Completed
{
    public class TutorialManager: MonoBehaviour
    {
        public List<Sprite> steps;
        /// <summary>
        /// Static and never reset in Awake, so a later Awake resumes at the step last reached.
        /// Awake indexes steps with it, so steps must not be empty.
        /// </summary>
        public static int currentStep = 0;
        public static GameObject currentStepImage;

        public static GameObject nextButtonTutorial;
        public static GameObject previousButtonTutorial;

        private void Awake()
        {
            currentStepImage = GameObject.Find("CurrentStep");
            previousButtonTutorial = GameObject.Find("PreviousButtonTutorial");
            nextButtonTutorial = GameObject.Find("NextButtonTutorial");
            currentStepImage.GetComponent<Image>().sprite = steps[currentStep];
            ChangeButtonsState();
        }

        public void NextStep()
        {
            // With three steps the last index is 2, so a call at step 2 changes nothing but still
            // refreshes the buttons.
            if(currentStep < steps.Count - 1)
            {
                currentStepImage.GetComponent<Image>().sprite = steps[currentStep + 1];
                currentStep++;
            }
            ChangeButtonsState();
        }

        public void PreviousStep()
        {
            if(currentStep > 0)
            {
                currentStepImage.GetComponent<Image>().sprite = steps[currentStep - 1];
                currentStep--;
            }
            ChangeButtonsState();
        }

        public void ChangeButtonsState()
        {
            // A single-step list matches this branch rather than the last-step branch, so Next is
            // disabled through steps.Count > 1.
            if(currentStep == 0)
            {
                previousButtonTutorial.GetComponent<Button>().interactable = false;
                nextButtonTutorial.GetComponent<Button>().interactable = steps.Count > 1;
            }
            else if(currentStep == steps.Count - 1)
            {
                nextButtonTutorial.GetComponent<Button>().interactable = false;
                previousButtonTutorial.GetComponent<Button>().interactable = true;
            }
            else
            {
                nextButtonTutorial.GetComponent<Button>().interactable = true;
                previousButtonTutorial.GetComponent<Button>().interactable = true;
            }
        }

    }
}
