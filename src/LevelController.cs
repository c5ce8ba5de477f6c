/// <summary>
/// Stores the level number, enemy count, points and hero life in one lazily created static
/// instance, which each property creates on first get or set. Level starts at 1 and the others at
/// 0. Nothing here resets them, so they persist until changed.
/// </summary>
public class LevelController
{
	private static LevelController instance;

	private int level = 1;
	private int enemyCount;
	private int points;
	private int heroLife;

	public static int EnemyCount
	{
		get { if (instance == null) instance = new LevelController(); return instance.enemyCount; }
		set { if (instance == null) instance = new LevelController(); instance.enemyCount = value; }
	}

	public static int Points
	{
		get { if (instance == null) instance = new LevelController(); return instance.points; }
		set { if (instance == null) instance = new LevelController(); instance.points = value; }
	}

	public static int Level
	{
		get { if (instance == null) instance = new LevelController(); return instance.level; }
		set { if (instance == null) instance = new LevelController(); instance.level = value; }
	}

	public static int Life
	{
		get { if (instance == null) instance = new LevelController(); return instance.heroLife; }
		set { if (instance == null) instance = new LevelController(); instance.heroLife = value; }
	}
}
