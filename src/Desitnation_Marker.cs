/*
 * Tracks a run through an ordered set of trigger markers and reacts when this object's collider
 * enters one. Awake reads the level and mode from PlayerPrefs, then picks the marker parent and
 * final spot to use. Start points the arrow at the first marker and shows an opening hint.
 * OnTriggerEnter warns on hazards, plays a checkpoint sound, and sets the progress text and time
 * bonus for the level. It then hides the touched trigger, advances currentIndex, and reveals the
 * next marker or the final spot. Short coroutines clear on-screen text after a delay and pass
 * drift toggling and level completion to Gameplay_Script_Handler.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class Desitnation_Marker : MonoBehaviour
{
    /// <summary>
    /// Indexed by selected level minus one, so level 1 uses element 0. Each element's direct
    /// children are the markers, walked in child order.
    /// </summary>
    [Tooltip("Fill the below values in sequence order")]
    public GameObject[] destinationGuide_Parent;
    /// <summary>
    /// Indexed the same way as destinationGuide_Parent. The chosen element is activated once every
    /// marker child has been passed.
    /// </summary>
    [Tooltip("Fill the below values in sequence order")]
    public GameObject[] finalParkingSpot;

    /// <summary>
    /// Used in place of the per-level arrays when mode 3 is selected, whatever the level.
    /// </summary>
    public GameObject circuit_destinationGuide_Parent;
    public GameObject circuit_finalParkingSpot;

    /// <summary>
    /// Overwritten in Awake from the arrays or circuit fields above, so an inspector value here has
    /// no lasting effect.
    /// </summary>
    public GameObject destinatinGuideParentCurrent;
    public GameObject finalSpot;
    public GameObject handBrakeApply;


    /// <summary>
    /// Set in Awake to the direct child count of the chosen parent. It is the upper bound for
    /// currentIndex, and it is also the denominator in the "n/total" progress text.
    /// </summary>
    public int totalMarkers;
    /// <summary>
    /// Child index of the marker the arrow points at. It starts at its inspector value, 0 by
    /// default, and rises by one for each counted trigger.
    /// </summary>
    public int currentIndex;

    [Space(30.0f)]
    public Gameplay_Script_Handler gsh;
    public Image Parking_filler_bg;
    public Image parking_front;
    public GameObject RearCamera;
    public GameObject BackLight;
    public TimeScript timeScript;

    public Text description;
    /// <summary>
    /// Level number read in Awake. It picks the array element, the per-level branch in
    /// OnTriggerEnter and the opening hint.
    /// </summary>
    int selectedLevel_Prefs;

    public GameObject parkingSymbol;
    public Text plusTimeText;
    public Text hintText;

    public Arrowm arrowPointer;

    /// <summary>
    /// Mode read in Awake. Mode 4 hides the arrow, mode 3 switches to the circuit markers, and only
    /// mode 2 adds time bonuses.
    /// </summary>
    int modeSelected_Prefs;

    public GameObject timeObj;

    public bool isJump1;
    public bool isJump2;

    private void Awake()
    {
        // The key defaults to 1 when it is missing, which maps to array index 0.
        selectedLevel_Prefs = PlayerPrefs.GetInt("Selected_level", 1);

        modeSelected_Prefs = PlayerPrefs.GetInt("mode_selected", 1);


        // Only the arrow's GameObject is hidden here, and Start still assigns its target.
        if (modeSelected_Prefs == 4)
        {
            arrowPointer.gameObject.SetActive(false);

        }



        if (modeSelected_Prefs == 3)
        {
            destinatinGuideParentCurrent = circuit_destinationGuide_Parent;
            finalSpot = circuit_finalParkingSpot;
        }

        else
        {

            // The level must lie between 1 and the array length, or the indexing throws. For
            // example, level 3 reads element 2 of both arrays.
            destinatinGuideParentCurrent = destinationGuide_Parent[selectedLevel_Prefs - 1];
            finalSpot = finalParkingSpot[selectedLevel_Prefs - 1];

        }



        // Counts every direct child, active or not.
        totalMarkers = destinatinGuideParentCurrent.transform.childCount;


        // This requires a scene object named "Gameplay_Script" with that component, or the call
        // chain throws.
        gsh = GameObject.Find("Gameplay_Script").GetComponent<Gameplay_Script_Handler>();
    }

    private void Start()
    {
        // Start runs after every Awake, so the chosen parent is already set. currentIndex must be
        // a valid child index at this point.
        arrowPointer.target = destinatinGuideParentCurrent.transform.GetChild(currentIndex);

        StartCoroutine(delayed_ShowLetsGo());
    }

    void Update()
    {


    }

    /// <summary>
    /// Each entry runs four stages in order. Hazards exit early. Other triggers pass through the
    /// level's text and time block, then are hidden and counted, and finally the drift or snow
    /// checks run.
    /// </summary>
    void OnTriggerEnter(Collider col)
    {
        // Hazards are matched by the tag "demage" or a name containing "brl". Because they return
        // here, they are never hidden or counted, and they can warn again on every entry.
        if (col.gameObject.tag == "demage" || col.transform.name.Contains("brl"))
        {
            StartCoroutine(delayed_DriveCarefuly());
            return;
        }


        // This needs a scene object named "CheckPointSound" with an AudioSource. The sound plays
        // before any level-specific handling.
        if (col.transform.name.Contains("cp") || col.transform.name.Contains("Final"))
        {
            GameObject.Find("CheckPointSound").GetComponent<AudioSource>().Play();
        }









        // In each level block the checkpoint number comes from the first digit test that matches,
        // in order. A name like "cp12" therefore takes the "1" branch. The progress number is
        // written as a fixed value, not read from currentIndex.
        if (selectedLevel_Prefs == 1)
        {

            if (col.transform.name.Contains("cp"))
            {
                if (col.transform.name.Contains("1"))
                {
                    description.text = "1/" + totalMarkers;

                    // Level 1, "cp1": the text becomes "1/total" and "+10" shows in every mode.
                    // The 10 is added to the timer only in mode 2, half a second later.
                    StartCoroutine(delayed_UpdateTime(10));

                    StartCoroutine(delayed_ShowPlusTime(10));
                }
                else if (col.transform.name.Contains("2"))
                {
                    description.text = "2/" + totalMarkers;

                    StartCoroutine(delayed_UpdateTime(6));

                    StartCoroutine(delayed_ShowPlusTime(6));
                }

            }
            else if (col.transform.name.Contains("Final"))
            {
                description.text = "3/" + totalMarkers;

                StartCoroutine(delayed_levelComplete());
            }





        }

        else if (selectedLevel_Prefs == 2)
        {

            if (col.transform.name.Contains("cp"))
            {
                if (col.transform.name.Contains("1"))
                {


                    description.text = "1/" + totalMarkers;

                    StartCoroutine(delayed_UpdateTime(10));

                    StartCoroutine(delayed_ShowPlusTime(10));

                }
                else if (col.transform.name.Contains("2"))
                {
                    description.text = "2/" + totalMarkers;

                    StartCoroutine(delayed_UpdateTime(6));

                    StartCoroutine(delayed_ShowPlusTime(6));

                }

            }

            // An object whose name contains "Final" but lacks the tag still plays the sound here,
            // yet it does not start level completion.
            if (col.gameObject.tag == "Final")
            {
                description.text = "3/" + totalMarkers;

                StartCoroutine(delayed_levelComplete());

            }

        }


        else if (selectedLevel_Prefs == 3)
        {

            if (col.transform.name.Contains("cp"))
            {
                if (col.transform.name.Contains("1"))
                {
                    description.text = "1/" + totalMarkers;

                    StartCoroutine(delayed_UpdateTime(16));

                    StartCoroutine(delayed_ShowPlusTime(16));

                }
                else if (col.transform.name.Contains("2"))
                {
                    description.text = "2/" + totalMarkers;

                    StartCoroutine(delayed_UpdateTime(22));

                    StartCoroutine(delayed_ShowPlusTime(22));

                }
            }


            if (col.gameObject.tag == "Final")
            {
                description.text = "3/" + totalMarkers;


                StartCoroutine(delayed_levelComplete());
            }


        }

        else if (selectedLevel_Prefs == 4)
        {

            if (col.transform.name.Contains("cp"))
            {
                if (col.transform.name.Contains("1"))
                {
                    description.text = "1/" + totalMarkers;

                    StartCoroutine(delayed_UpdateTime(16));

                    StartCoroutine(delayed_ShowPlusTime(16));

                }
                else if (col.transform.name.Contains("2"))
                {
                    description.text = "2/" + totalMarkers;

                    StartCoroutine(delayed_UpdateTime(22));

                    StartCoroutine(delayed_ShowPlusTime(22));

                }


            }


            if (col.gameObject.tag == "Final")
            {
                description.text = "3/" + totalMarkers;

                StartCoroutine(delayed_levelComplete());

            }


        }

        else if (selectedLevel_Prefs == 5)
        {

            if (col.transform.name.Contains("cp"))
            {
                if (col.transform.name.Contains("1"))
                {
                    description.text = "1/" + totalMarkers;

                    StartCoroutine(delayed_UpdateTime(20));

                    StartCoroutine(delayed_ShowPlusTime(20));

                }
                else if (col.transform.name.Contains("2"))
                {
                    description.text = "2/" + totalMarkers;

                    StartCoroutine(delayed_UpdateTime(20));

                    StartCoroutine(delayed_ShowPlusTime(20));

                }


            }


            if (col.gameObject.tag == "Final")
            {
                description.text = "3/" + totalMarkers;

                StartCoroutine(delayed_levelComplete());
            }


        }

        else if (selectedLevel_Prefs == 6)
        {

            // Level 6 has six numbered checkpoints, so its finish text reads "7/total".
            if (col.transform.name.Contains("cp"))
            {
                if (col.transform.name.Contains("1"))
                {
                    description.text = "1/" + totalMarkers;

                    StartCoroutine(delayed_UpdateTime(10));

                    StartCoroutine(delayed_ShowPlusTime(10));

                }
                else if (col.transform.name.Contains("2"))
                {
                    description.text = "2/" + totalMarkers;

                    StartCoroutine(delayed_UpdateTime(5));

                    StartCoroutine(delayed_ShowPlusTime(5));

                }
                else if (col.transform.name.Contains("3"))
                {
                    description.text = "3/" + totalMarkers;

                    StartCoroutine(delayed_UpdateTime(6));

                    StartCoroutine(delayed_ShowPlusTime(6));


                }
                else if (col.transform.name.Contains("4"))
                {
                    description.text = "4/" + totalMarkers;

                    StartCoroutine(delayed_UpdateTime(6));

                    StartCoroutine(delayed_ShowPlusTime(6));


                }
                else if (col.transform.name.Contains("5"))
                {
                    description.text = "5/" + totalMarkers;

                    StartCoroutine(delayed_UpdateTime(5));

                    StartCoroutine(delayed_ShowPlusTime(5));


                }
                else if (col.transform.name.Contains("6"))
                {
                    description.text = "6/" + totalMarkers;

                    StartCoroutine(delayed_UpdateTime(5));

                    StartCoroutine(delayed_ShowPlusTime(5));


                }
            }


            if (col.gameObject.tag == "Final")
            {
                description.text = "7/" + totalMarkers;

                StartCoroutine(delayed_levelComplete());
            }


        }


        else if (selectedLevel_Prefs == 7)
        {

            if (col.transform.name.Contains("cp"))
            {
                if (col.transform.name.Contains("1"))
                {
                    description.text = "1/" + totalMarkers;

                    StartCoroutine(delayed_UpdateTime(15));

                    StartCoroutine(delayed_ShowPlusTime(15));

                }
                else if (col.transform.name.Contains("2"))
                {
                    description.text = "2/" + totalMarkers;

                    StartCoroutine(delayed_UpdateTime(20));

                    StartCoroutine(delayed_ShowPlusTime(20));

                }

            }

            if (col.gameObject.tag == "Final")
            {
                description.text = "3/" + totalMarkers;


                StartCoroutine(delayed_levelComplete());

            }


        }

        else if (selectedLevel_Prefs == 8)
        {


            // Levels 8 and 9 have three checkpoints, and their finish shows "4/total".
            if (col.transform.name.Contains("cp"))
            {
                if (col.transform.name.Contains("1"))
                {
                    description.text = "1/" + totalMarkers;

                    StartCoroutine(delayed_UpdateTime(8));

                    StartCoroutine(delayed_ShowPlusTime(8));


                }
                else if (col.transform.name.Contains("2"))
                {
                    description.text = "2/" + totalMarkers;

                    StartCoroutine(delayed_UpdateTime(8));

                    StartCoroutine(delayed_ShowPlusTime(8));

                }
                else if (col.transform.name.Contains("3"))
                {
                    description.text = "3/" + totalMarkers;

                    StartCoroutine(delayed_UpdateTime(10));

                    StartCoroutine(delayed_ShowPlusTime(10));

                }
            }

            if (col.gameObject.tag == "Final")
            {

                description.text = "4/" + totalMarkers;

                StartCoroutine(delayed_levelComplete());

            }



        }

        else if (selectedLevel_Prefs == 9)
        {

            if (col.transform.name.Contains("cp"))
            {
                if (col.transform.name.Contains("1"))
                {
                    description.text = "1/" + totalMarkers;

                    StartCoroutine(delayed_UpdateTime(35));

                    StartCoroutine(delayed_ShowPlusTime(35));

                }
                else if (col.transform.name.Contains("2"))
                {
                    description.text = "2/" + totalMarkers;

                    StartCoroutine(delayed_UpdateTime(5));

                    StartCoroutine(delayed_ShowPlusTime(5));

                }
                else if (col.transform.name.Contains("3"))
                {
                    description.text = "3/" + totalMarkers;

                    StartCoroutine(delayed_UpdateTime(35));

                    StartCoroutine(delayed_ShowPlusTime(35));

                }
            }

            if (col.gameObject.tag == "Final")
            {
                description.text = "4/" + totalMarkers;

                StartCoroutine(delayed_levelComplete());

            }



        }


        else if (selectedLevel_Prefs == 10)
        {


            // Level 10 has five checkpoints, and its finish shows "6/total".
            if (col.transform.name.Contains("cp"))
            {
                if (col.transform.name.Contains("1"))
                {
                    description.text = "1/" + totalMarkers;

                    StartCoroutine(delayed_UpdateTime(15));

                    StartCoroutine(delayed_ShowPlusTime(15));

                }
                else if (col.transform.name.Contains("2"))
                {
                    description.text = "2/" + totalMarkers;

                    StartCoroutine(delayed_UpdateTime(25));

                    StartCoroutine(delayed_ShowPlusTime(25));

                }
                else if (col.transform.name.Contains("3"))
                {
                    description.text = "3/" + totalMarkers;

                    StartCoroutine(delayed_UpdateTime(25));

                    StartCoroutine(delayed_ShowPlusTime(25));

                }
                else if (col.transform.name.Contains("4"))
                {
                    description.text = "4/" + totalMarkers;

                    StartCoroutine(delayed_UpdateTime(26));

                    StartCoroutine(delayed_ShowPlusTime(26));

                }
                else if (col.transform.name.Contains("5"))
                {
                    description.text = "5/" + totalMarkers;

                    StartCoroutine(delayed_UpdateTime(40));

                    StartCoroutine(delayed_ShowPlusTime(40));

                }
            }


            if (col.gameObject.tag == "Final")
            {
                description.text = "6/" + totalMarkers;

                StartCoroutine(delayed_levelComplete());

            }



        }


        else if (selectedLevel_Prefs == 11)
        {


            if (col.transform.name.Contains("cp"))
            {
                if (col.transform.name.Contains("1"))
                {
                    description.text = "1/" + totalMarkers;

                    StartCoroutine(delayed_UpdateTime(20));

                    StartCoroutine(delayed_ShowPlusTime(20));

                }
                else if (col.transform.name.Contains("2"))
                {
                    description.text = "2/" + totalMarkers;

                    StartCoroutine(delayed_UpdateTime(22));

                    StartCoroutine(delayed_ShowPlusTime(22));

                }

            }

            if (col.gameObject.tag == "Final")
            {
                description.text = "3/" + totalMarkers;

                StartCoroutine(delayed_levelComplete());

            }



        }

        else if (selectedLevel_Prefs == 12)
        {


            if (col.transform.name.Contains("cp"))
            {
                if (col.transform.name.Contains("1"))
                {
                    description.text = "1/" + totalMarkers;

                    StartCoroutine(delayed_UpdateTime(12));

                    StartCoroutine(delayed_ShowPlusTime(12));

                }
                else if (col.transform.name.Contains("2"))
                {
                    description.text = "2/" + totalMarkers;

                    StartCoroutine(delayed_UpdateTime(22));

                    StartCoroutine(delayed_ShowPlusTime(22));

                }

            }

            if (col.gameObject.tag == "Final")
            {
                description.text = "3/" + totalMarkers;

                StartCoroutine(delayed_levelComplete());

            }



        }

        else if (selectedLevel_Prefs == 13)
        {


            if (col.transform.name.Contains("cp"))
            {
                if (col.transform.name.Contains("1"))
                {
                    description.text = "1/" + totalMarkers;

                    StartCoroutine(delayed_UpdateTime(10));

                    StartCoroutine(delayed_ShowPlusTime(10));

                }
                else if (col.transform.name.Contains("2"))
                {
                    description.text = "2/" + totalMarkers;

                    StartCoroutine(delayed_UpdateTime(20));

                    StartCoroutine(delayed_ShowPlusTime(20));

                }

            }

            if (col.transform.name.Contains("Final"))
            {
                description.text = "3/" + totalMarkers;


                StartCoroutine(delayed_levelComplete());
            }



        }



        else if (selectedLevel_Prefs == 14)
        {


            // Level 14 has no checkpoint handling. Only the finish sets the text, to "Final".
            // Levels above 14 match no block but still reach the counting step below.
            if (col.transform.name.Contains("Final"))
            {
                description.text = "Final";

                StartCoroutine(delayed_levelComplete());
            }



        }


        // Leaves drift and snow zones out. Checkpoints, the final spot and other non-hazard
        // triggers are all hidden and counted.
        if (!col.transform.name.Contains("drift") && !col.transform.name.Contains("snowTrue"))
        {
            // Deactivating the touched object stops it from firing this trigger again. The finish
            // object also reaches this step, so currentIndex can move past totalMarkers without
            // effect.
            col.gameObject.SetActive(false);
            currentIndex++;

            // With 3 marker children: entering child 0 gives index 1, so child 1 is shown and
            // targeted. After child 2 the index reaches 3, which equals the total, so finalSpot is
            // activated. Order is not checked, so any counted trigger advances the index.
            if (currentIndex < totalMarkers)
            {
                destinatinGuideParentCurrent.transform.GetChild(currentIndex).gameObject.SetActive(true);
                arrowPointer.target = destinatinGuideParentCurrent.transform.GetChild(currentIndex);

            }
            else if (currentIndex == totalMarkers)
            {
                finalSpot.SetActive(true);
            }



        }


        // Drift triggers are not hidden, so driving through one again starts another toggle.
        if (col.transform.name.Contains("drift"))
        {
            StartCoroutine(delayed_DriftEnable());
        }

        if (col.transform.name.Contains("snowTrue"))
        {
            // This sets the shared RCC behavior type at once and globally. Nothing in this class
            // sets it back.
            RCC_Settings.Instance.behaviorType = RCC_Settings.BehaviorType.Drift;
        }

    }


    /// <summary>
    /// Shows "+value" for two seconds. For levels 14 and 15 it only waits one extra frame, then
    /// does the same steps.
    /// </summary>
    IEnumerator delayed_ShowPlusTime(int value)
    {
        if (selectedLevel_Prefs == 14 || selectedLevel_Prefs == 15)
        {
            yield return null;
        }

        // The Animator on timeObj is switched off before the text is shown and is not re-enabled
        // here.
        timeObj.GetComponent<Animator>().enabled = false;
        plusTimeText.text = "+" + value;

        // Overlapping calls share plusTimeText. An earlier call can clear the text of a later one
        // that started less than two seconds after it.
        yield return new WaitForSeconds(2f);

        plusTimeText.text = string.Empty;
    }


    /// <summary>
    /// Started once from Start. The opening hint depends on the level and is cleared after two
    /// seconds.
    /// </summary>
    IEnumerator delayed_ShowLetsGo()
    {

        if (selectedLevel_Prefs == 3)
        {
            hintText.text = "Lets go, Turn left !";
        }
        else if (selectedLevel_Prefs == 4)
        {
            hintText.text = "Lets go, Turn left !";
        }
        else if (selectedLevel_Prefs == 5)
        {
            hintText.text = "Turn right, Lets go!";
        }
        else
        {
            hintText.text = "Lets go !";
        }
        // Hints from delayed_DriveCarefuly use the same hintText, so this clear can wipe a warning
        // shown during the first two seconds.
        yield return new WaitForSeconds(2f);

        hintText.text = string.Empty;
    }

    /// <summary>
    /// Started for each hazard entry. Overlapping runs clear the text two seconds after the first
    /// of them.
    /// </summary>
    IEnumerator delayed_DriveCarefuly()
    {

        hintText.text = "Be careful !";

        yield return new WaitForSeconds(2f);

        hintText.text = string.Empty;
    }

    /// <summary>
    /// Outside mode 2 the coroutine ends at once without waiting. In mode 2 it adds to TimerVal
    /// after half a second, so the timer and the "+value" text may disagree briefly.
    /// </summary>
    IEnumerator delayed_UpdateTime(int value)
    {

        if (modeSelected_Prefs == 2)
        {
            yield return new WaitForSeconds(0.5f);

            timeScript.TimerVal += value;


        }

    }

    /// <summary>
    /// Waits one second before asking the handler to toggle drift mode. Two entries within that
    /// second toggle it twice.
    /// </summary>
    IEnumerator delayed_DriftEnable()
    {


        yield return new WaitForSeconds(1);

        gsh.EnableOrDisaableDriftMode();


    }

    /// <summary>
    /// Waits 0.4 seconds, then opens the handler's level-complete dialog. Each finish entry starts
    /// its own run.
    /// </summary>
    IEnumerator delayed_levelComplete()
    {
        yield return new WaitForSeconds(.4f);

        gsh.level_complete_dailoug();
    }

    /// <summary>
    /// Same 0.4 second delay as completion, then the handler's fail dialog is opened.
    /// </summary>
    IEnumerator delayed_levelFail()
    {
        yield return new WaitForSeconds(.4f);

        gsh.level_fail_dailoug();
    }

}
