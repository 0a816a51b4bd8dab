using UnityEngine;

public class TriggerableNewGamePlus : Triggerable  {

}
