/*
 * Fills the dropdown with the project's quality level names and selects the current one;
 * SetQuality applies whichever index the dropdown holds.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class GraphicSettings : MonoBehaviour
{
    public Dropdown dropDown;
    private void Start()
    {
        dropDown.AddOptions(QualitySettings.names.ToList());
        dropDown.value = QualitySettings.GetQualityLevel();
    }
    // Update is called once per frame
    void Update()
    {

    }
    public void SetQuality()
    {
        QualitySettings.SetQualityLevel(dropDown.value);
    }
}
