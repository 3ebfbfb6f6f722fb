/*
 * Declares an area detail panel that adds nothing to CareerDetailPanel's inherited behaviour.
 */
using UnityEngine;
using UnityEngine.UI;

public class CareerDetailAreaPanel : CareerDetailPanel
{
}
