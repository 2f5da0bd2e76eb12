/*
 * Base class for every player kind. It holds the name, avatar and player type, plus the widget
 * dictionary that subclasses fill. The widgets are excluded from JSON serialization. Refresh is an
 * empty virtual hook that subclasses override to push incoming data into their widgets.
 */
using System.Collections.Generic;
using ru.evrevex.spades.models;
using Newtonsoft.Json;

/// <summary>
/// Класс игрока (родительский)
/// </summary>
public class Player : IPlayer
{
	private string name;
	private string avatar;
	private PlayerTypes playerType;

	/// <summary>
	/// Конструктор
	/// </summary>
	public Player(string name, string avatar, PlayerTypes playerType)
	{
		this.name = name;
		this.avatar = avatar;
		this.playerType = playerType;
	}
	
	/// <summary>
	/// Backing storage for Widgets. It stays null until a subclass assigns it.
	/// </summary>
	[JsonIgnore] Dictionary<WidgetTypes, IWidget> widgets { get; set; }

	public string Name
	{
		get
		{
            return name;
		}
		set
		{
            name = value;
		}
	}

    public string Avatar
	{
		get
		{
            return avatar;
		}
		set
		{
            avatar = value;
		}
	}

	public PlayerTypes PlayerType
	{
		get
		{
            return playerType;
		}
		set
		{
            playerType = value;
		}
	}

	[JsonIgnore]
	public Dictionary<WidgetTypes, IWidget> Widgets
	{
		get
		{
            return widgets;
		}
		set
		{
            widgets = value;
		}
	}

	/// <summary>
	/// Обновить виджет
	/// </summary>
	public virtual void Refresh(params object[] args) { }
}
