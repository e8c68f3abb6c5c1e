/*
 * Drives one selectable rune set in a UI list, using the Toggle on its own GameObject. When the
 * toggle turns on, the set's saved runes and synergy runes are loaded into the card slots, or the
 * slots are blanked if nothing is saved. The lists are also broadcast through EventManager and the
 * rune container is rebuilt. SaveDataCards copies the cards back into the lists, but only when
 * every required slot is filled.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.SceneManagement;

public class SetController : MonoBehaviour
{
    public List<Rune> runePlayer;
    public List<SynergyRunes> SynergyRunesPlayer;
    public AbstracToggle[] cardRune;
    public AbstracToggle[] cardSynergyRune;
    public ContainerRunes cRunes;
    /// <summary>
    /// True means the next selection is the first since enabling, so the fade animation is skipped
    /// once.
    /// </summary>
    private bool isFirst = true;
    public UIAnimations uIAnimations;
    Toggle toggle;
    public Toggle isWithSynergy;
    public GameObject containerSets;
    public TextMeshProUGUI txt_setSelected;
    public TextMeshProUGUI txt_set;
    public AudioClip audioClic;
    private void Awake()
    {
        // Fetched here because OnEnable and onClicToggle read it, and Awake runs before OnEnable.
        toggle = GetComponent<Toggle>();
    }

    private void OnEnable()
    {
        // Resetting here means a set that is already on reloads its cards on re-enable without
        // fading.
        isFirst = true;
        if (toggle.isOn)
        {
            onClicToggle();
        }
    }
    
    public void SetSelected(bool _istrue){
        if(_istrue){
            // Builds the label from the set's own name text; deselecting leaves only the prefix.
            txt_setSelected.text = "Seleccionado: "+ txt_set.text;
        }else{
            txt_setSelected.text ="Seleccionado: ";
        }
    }
    public void onClicToggle(){
        if(toggle.isOn){
            EventManager.TriggerAudioCanvas(audioClic);
            SetSelected(true);
                // A saved set fills cardRune slot by slot from runePlayer, so cardRune needs at
                // least as many entries as runePlayer.
                if(runePlayer.Count > 0){
                    SetRunesPlayer();
                    for(int i = 0; i < runePlayer.Count; i++){
                        cardRune[i].ClearDataCard();
                        cardRune[i].sController = this;
                        cardRune[i].ChargeDataRune(runePlayer[i]);
                        cRunes.ClearData();
                        cRunes.InstantiateCardRunes(15);
                    }
                }else{
                    //Cargando todas las cartas con la carta en blanco
                    for (int i = 0; i < 15; i++){
                        // Exactly 15 slots are blanked and given this controller as owner, so
                        // cardRune needs at least 15 entries.
                        cardRune[i].sController = this;
                        cardRune[i].ClearDataCard();
                    }
                    cRunes.ClearData();
                    cRunes.InstantiateCardRunes();
                }
                // Synergy slots are touched only while isWithSynergy is on; with it off they keep
                // whatever they held.
                if(SynergyRunesPlayer.Count > 0 && isWithSynergy.isOn){
                    SetRunesPlayer();
                    for(int i = 0; i < SynergyRunesPlayer.Count; i++){
                        cardSynergyRune[i].ClearDataCard();
                        cardSynergyRune[i].sController = this;
                        cardSynergyRune[i].ChargeDataRune(SynergyRunesPlayer[i]);
                        cRunes.InstantiateCardSynergyRunes(2);
                    }
                }else if(isWithSynergy.isOn){
                    //Cargando todas las cartas con la carta en blanco
                    for (int i = 0; i < 2; i++){
                        cardSynergyRune[i].sController = this;
                        cardSynergyRune[i].ClearDataCard();
                    }
                    cRunes.InstantiateCardSynergyRunes();
                }
                

                // Every selection after the first in this enable cycle plays the fade.
                if(!isFirst){
                    uIAnimations.FadeInOut();
                }else{
                    isFirst = false;
                }
        }else{
             SetSelected(false);
        }        
    }

    //Guardar en el player
    public void SaveDataCards(){
        // Saving is all-or-nothing: one empty rune card, or one empty synergy card while synergy
        // is on, blocks the whole save.
        var isAllFull = true;
        //Verificar que todas esten llenas
        foreach (AbstracToggle item in cardRune)
        {
            if(item.rune == null){
                isAllFull = false;
                break;
            }
        }
        //Verificar que todas esten llenas de las de sinergia
        if(isWithSynergy.isOn){
            foreach (AbstracToggle item in cardSynergyRune)
            {
                if(item.synergyRune == null){
                    isAllFull = false;
                    break;
                }
            }
        }
        
        if(isAllFull){
            runePlayer.Clear();
            // Both lists are cleared before refilling, so with synergy off the saved set ends with
            // no synergy runes.
            SynergyRunesPlayer.Clear();
            foreach (AbstracToggle item in cardRune)
            {
                //Guardando en el player
                 runePlayer.Add(item.rune);
            }

            //Guardar las sinergias
            if(isWithSynergy.isOn){
                foreach (AbstracToggle item in cardSynergyRune)
                {
                    //Guardando en el player 
                    SynergyRunesPlayer.Add(item.synergyRune);
                }
            }

            

            // Pushes the new lists to listeners right away, as the load path does.
            SetRunesPlayer();
            EventManager.TriggerAudioCanvas(cRunes.audioRight);
            cRunes.EquipError("Guardado Exitoso");
        }else{
            EventManager.TriggerAudioCanvas(cRunes.audioError);
            cRunes.EquipError("El Set (Runas y Sinergias) debe estar completo para poder guardarlo ");
        }
    }
    
    /// <summary>
    /// Raises the rune event first, then the synergy event, each carrying this set's list.
    /// </summary>
    private void SetRunesPlayer(){
        //Ahora vamos a invocar el evento para agregar las runas al localplayer
        EventManager.TriggerSetRunes(runePlayer);
        //Ahora vamos a invocar el evento de agregar las runas de sinergia
        EventManager.TriggerSetSynergyRunes(SynergyRunesPlayer);
    }
}
