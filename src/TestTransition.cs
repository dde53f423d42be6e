/*
 * Loads a FairyGUI package and shows one screen-fitted component with controller c1 at index 3,
 * then plays transition t3 and stops it straight away at its final state.
 */
using UnityEngine;
using FairyGUI;

public class TestTransition : MonoBehaviour
{
    GComponent component;
    Transition transition3;
    Controller controller;

    void Start()
    {
 
        UIPackage.AddPackage("FairyGUI/wawa");


        component = UIPackage.CreateObject("娃娃机","孵化成功").asCom;
        UIUtility.AdjustScreenSize(component, true);     
        controller = component.GetController("c1");
        controller.selectedIndex = 3;
        transition3 = component.GetTransition("t3");
        transition3.Play();
        transition3.Stop(true, false);
    }  
}
