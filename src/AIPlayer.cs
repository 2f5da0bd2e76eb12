/*
 * Player subclass for computer opponents that only adds a settable AI behaviour type. It builds no
 * widget dictionary, so Widgets stays null, and it keeps the base class's empty Refresh.
 */
using UnityEngine;
using Newtonsoft.Json;

/// <summary>
/// Инициализация AI-игрока
/// </summary>
public class AIPlayer : Player
{
    public enum AITypes
    {
        PASSIVE, NORMAL, AGRESSIVE
    }

    private AITypes aiType;
    
	/// <summary>
	/// Конструктор
	/// </summary>
	public AIPlayer (string name, string avatar, AITypes aiType) : base(name, avatar, ru.evrevex.spades.models.PlayerTypes.AI)
	{
       this.aiType = aiType;
	}

    public AITypes AiType
    {
        get
        {
            return aiType;
        }
        set
        {
            aiType = value;
        }
    }
}
