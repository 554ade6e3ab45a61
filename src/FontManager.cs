/*
 * Chooses a font, its material and a line spacing once in Awake from Localization.Language. It
 * applies them through the static Instance to TextMesh or UI Text arrays on request.
 */
using UnityEngine;
using UnityEngine.UI;

public class FontManager: MonoBehaviour
{

    public static FontManager Instance;

    public Font Font_English;
    public Font Font_Chinese;

    private Font ChossenFont;
    private Material ChossenFontMaterial;
    private  float LineSpace;

    void Awake()
    {
        Instance = this;

        // Only Eng, Tchi and Schi are handled, and any other value leaves the font and material
        // null and LineSpace 0.
        switch(Localization.Language)
        {
            case "Eng":
            {
                ChossenFont = Font_English;
                ChossenFontMaterial = Font_English.material;
                LineSpace = 1f;
            }
            break;

            case "Tchi":
            case "Schi":
            {
                ChossenFont = Font_Chinese;
                ChossenFontMaterial = Font_Chinese.material;
                LineSpace = 0.8f;
            }
            break;
        }
    }

    /// <summary>
    /// TextS and MeshS are paired by index, so MeshS needs at least as many entries as TextS.
    /// </summary>
    public void ChangeFont(TextMesh[] TextS, MeshRenderer[] MeshS)
    {
        for(int a = 0; a < TextS.Length; a++)
        {
            TextS[a].font = ChossenFont;
            TextS[a].lineSpacing = LineSpace;
            MeshS[a].material = ChossenFontMaterial;
        }
        
    }
    
    public void ChangeFont(Text[] TextS)
    {
        for(int a = 0; a < TextS.Length; a++)
        {
            TextS[a].font = ChossenFont;
            TextS[a].lineSpacing = LineSpace;
        }
    }
}
