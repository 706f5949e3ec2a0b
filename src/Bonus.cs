/*
 * Keeps a persisted count of one named bonus and shows it on a HUD button with a count label. Use,
 * Add and CloudLoad change the count, and each then redraws through UpdateSprites. The static
 * active_bonus flag is shared by every instance, and Use refuses while it is set, so only one
 * bonus is in use at a time.
 */
using UnityEngine;

public class Bonus : MonoBehaviour
{
    public int initial_quantity = 2;

    static public bool active_bonus; // une seule bonus à la fois

    Color color_off = SuckLess.Color(0xFF386A92);
    Color color_empty = SuckLess.Color(0xFF61AACC);

    public string bonus_name;
    public string bg_on;
    public string bg_off;
    public string bg_empty;
    public string bg_lbl_on;
    public string bg_lbl_off;
    public string bg_lbl_empty;
    public Persistant<int> quantity;

    UISprite bg, bg_lbl;
    UILabel lbl;

    void Start()
    {
        // Overrides the inspector value on each Start: 10 for the bonus named "Shop", 2 for all
        // others.
        initial_quantity = 2;

        if (bonus_name == "Shop")
            initial_quantity = 10;

        quantity = new Persistant_int("bonus " + bonus_name, initial_quantity);
        bg = SuckLess.Child<UISprite>(this, "BG");
        lbl = SuckLess.Child<UILabel>(this, "Label");
        bg_lbl = SuckLess.Child<UISprite>(this, "BG Label");

        UpdateSprites();
    }

    public bool Inactive()
    {
        return Automata.I.EndGame.is_endgame || gameObject.layer != LayerMask.NameToLayer("HUD");
    }

    /// Utilise l'un des Bonus, renvoi True si succès.
    public bool Use()
    {
        // Checks run in order (endgame or off the HUD layer, another bonus active, none left), and
        // only when all pass is a unit spent and the flag claimed.
        if (Inactive())
            return false;
        if (active_bonus)
            return false;

        if (quantity.v == 0)
            return false;

        quantity.v--;
        active_bonus = true;

        Stats.I.UseBonus();

        UpdateSprites();
        return true;
    }

    /// Incrémente le nombre de Bonus de c
    public void Add(int c)
    {
        quantity.v += c;
        UpdateSprites();
    }

    public void UpdateSprites()
    {
        int n = quantity.v;
        lbl.text = "" + n;
        
        bool available = (n > 0);

        bg.spriteName = available ? bg_off : bg_empty;
        bg_lbl.spriteName = available ? bg_lbl_off : bg_lbl_empty;
        lbl.color = available ? color_off : color_empty;
    }

    void Update()
    {
        Vector2 bfix = new Vector2(8,3);
        Vector2 lfix = new Vector2(8,3);
        if (bonus_name == "Shop") bfix = new Vector2(25,3);
        // The background is the label size plus (8,3)+(8,3) = (16,6) of padding, or (33,6) for
        // "Shop".
        bg_lbl.transform.localScale = SuckLess.LabelSize(lbl) + bfix + lfix;
        bg_lbl.transform.localPosition = lbl.transform.localPosition - SuckLess.InvY(bfix);
    }

    public void OnPress(bool pressed)
    {
        if (Inactive())
            return;

        // pressed is ignored: each call swaps the on and off names, so while stock remains a press
        // shows the on sprites and the release swaps them back.
        Swap(ref bg_on, ref bg_off);
        Swap(ref bg_lbl_on, ref bg_lbl_off);
        UpdateSprites();
    }

    void Swap(ref Color a, ref Color b)
    {
        Color c = a;
        a = b;
        b = c;
    }
    void Swap(ref string a, ref string b)
    {
        string c = a;
        a = b;
        b = c;
    }
    public void CloudSave(System.IO.BinaryWriter s)
    {
        s.Write(quantity.v);
    }
    public void CloudLoad(System.IO.BinaryReader s)
    {
        // Keeps the larger count, e.g. local 3 and cloud 5 gives 5.
        quantity.v = System.Math.Max(quantity.v, s.ReadInt32());
        UpdateSprites();
    }
}
