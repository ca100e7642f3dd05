/*
 * Holds one numeric statistic with its display order and type; its name comes from the term
 * "Stat." plus its id, and its value is formatted according to its type.
 */
using System;
using I2.Loc;

public class Stat
{

    int order;
    float value;
    Type type;
    int id;

    public enum Type { Number, Money, Chips}

    public Stat(int id, int order, float value, Type type)
    {
        this.id = id;
        this.order = order;
        this.type = type;
        this.value = value;
    }

    public int Order { get { return order; } }
    public float Value { get { return value; } }
    public int IntType { get { return (int)type; } }

    public string GetName()
    {
        return LocalizationManager.GetTranslation("Stat." + id);
    }

    public string GetFormattedValue()
    {
        if (type == Type.Number)
        {
            // "N0" adds group separators and drops decimals; for example, 1234.6 shows as 1,235
            // under an English culture.
            return value.ToString("N0");
        }
        else if (type == Type.Money)
        {
            return Util.GetFormattedMoney(value);
        }
        else
        {
            // Chips are cast to int, so any fraction is dropped before formatting.
            return Util.GetFormattedCoins((int)value);
        }
    }

    public void SetValue(float value)
    {
        this.value = value;
    }

    public void ChangeValue(float amount)
    {
        value += amount;
    }

}
