/*
 * Sets up a level scene. It makes sure a hero exists, then shows the game interface and compass,
 * scatters asteroids, spawns enemies and prepares bullets. Finally it places the hero 120 units
 * along z, turned 180 degrees so it faces back toward the origin where the enemies spawn.
 */
using UnityEngine;

public class Game : MonoBehaviour
{
	private static Game instance;
	private Hero hero;
	private void Start()
	{
		instance = this;
		// Reuses the hero instance that set itself in its Awake, and creates one only if none
		// exists.
		hero = Hero.Instance;
		if (hero == null)
		{
			hero = Utils.Create<Hero>("Hero");
		}
		Interface.OnShow<GameInterface>();
		Utils.Create<Compass>(null, new Vector3(7f, -3f, 0f), "compass");
		CreateDummyCloud();
		GenerateEnemies();
		Bullet.InitBullets();
		hero.transform.position = new Vector3(0f, 0f, 120f);
		hero.transform.localEulerAngles = new Vector3(20f, 180f, 0f);
	}
	private void GenerateEnemies()
	{
		// Reset before spawning, because each Enemy.Start increments the count. Level 1 gives 3
		// enemies and level 3 gives 7, all within 50 units of the origin.
		LevelController.EnemyCount = 0;
		int enemiesCount = LevelController.Level * 2 + 1;
		int i = 0;
		while (i < enemiesCount)
		{
			Utils.Create<Enemy>(transform, Random.insideUnitSphere * 50f, "Enemy_" + i);
			i++;
		}
	}
	private void CreateDummyCloud()
	{
		// The integer overload excludes its upper bound, so this gives 7 to 11, and with the
		// inclusive loop below that makes 8 to 12 big asteroids.
		int bigAsteroidCount = Random.Range(7, 12);
		int i = 0;
		// Inclusive bound, so bigAsteroidCount + 1 large asteroids are stacked along Y about 30 units
		// apart, centred near zero with up to 16 units of jitter.
		while (i <= bigAsteroidCount)
		{
			GameObject bigAsteroid = (GameObject)Instantiate(Resources.Load("Enviroment/big_asteroid_" + Random.Range(0, 4)), new Vector3(Random.Range(-50, 50), (i - bigAsteroidCount * 0.5f) * 30f + Random.Range(-16, 16), Random.Range(-50, 50)), Random.rotation);
			bigAsteroid.transform.parent = transform;
			bigAsteroid.transform.localScale = Vector3.one * Random.Range(1f, 10f);
			bigAsteroid.name = "asteroid";
			// Only the big asteroids get compass marks.
			Compass.AddMark(bigAsteroid.transform, false);
			i++;
		}
		int j = 0;
		// The inclusive bound gives 31 medium asteroids inside a 300-unit cube, and the loop below
		// gives 101 small ones within 600 units.
		while (j <= 30)
		{
			GameObject mediumAsteroid = (GameObject)Instantiate(Resources.Load("Enviroment/med_asteroid_" + Random.Range(0, 3)), new Vector3(Random.Range(-150, 150), Random.Range(-150, 150), Random.Range(-150, 150)), Random.rotation);
			mediumAsteroid.transform.parent = transform;
			mediumAsteroid.transform.localScale = Vector3.one * Random.Range(1f, 5f);
			mediumAsteroid.name = "asteroid";
			j++;
		}
		int k = 0;
		while (k <= 100)
		{
			GameObject smallAsteroid = (GameObject)Instantiate(Resources.Load("Enviroment/small_asteroid_" + Random.Range(0, 4)), Random.insideUnitSphere * Random.Range(0f, 600f), Random.rotation);
			smallAsteroid.transform.parent = transform;
			smallAsteroid.transform.localScale = Vector3.one * Random.Range(1f, 5f);
			smallAsteroid.name = "asteroid";
			k++;
		}
	}
}
