using System;
using System.Collections.Generic;
using JumpUp;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// The game's scene, built in code as the engine would load it: the objects, components, field
    /// values and names that the scripts read. Art and sounds are blank named placeholders.
    /// </summary>
    public static class Scene
    {
        public static readonly string[] CharactersNames = { "Monkey", "Panda", "Fox", "Owl" };

        /// <summary>The project's Script Execution Order: GameManager first, the rest by creation.</summary>
        public static readonly Dictionary<Type, int> ExecutionOrder = new Dictionary<Type, int> { { typeof(GameManager), -100 } };

        public static void Build()
        {
            GameObject camera = Make("Main Camera", null, 0, 0, typeof(CameraMove), typeof(AudioSource));
            camera.transform.position = new Vector3(0, 0, -10);
            CameraMove cameraMove = camera.GetComponent<CameraMove>();
            cameraMove.backGround = Make("Background", null, 0, 0).transform;
            // Above UpLimit, 2 over the camera's centre, the camera eases to the player's height.
            cameraMove.upLimit = Make("UpLimit", camera.transform, 0, 2).transform;

            GameObject player = Make("Player", null, 0, -3, typeof(PlayerManager), typeof(SpriteRenderer), typeof(AudioSource), typeof(Rigidbody2D), typeof(CircleCollider2D));
            player.GetComponent<CircleCollider2D>().radius = 0.3f;
            player.GetComponent<PlayerManager>().tail = Make("Tail", player.transform, 0, -0.3f, typeof(ParticleSystem), typeof(ParticleSystemRenderer)).GetComponent<ParticleSystem>();
            cameraMove.target = player.transform;

            // Clouds take turns on the left and the right wall, one cloud step (2) apart; each is
            // tall enough for its wall to be unbroken.
            GameObject clouds = Make("Clouds", null, 0, -3);
            Sprite cloudSprite = Named<Sprite>("Cloud");
            for (int i = 0; i < 10; i++)
            {
                GameObject cloud = Make("Cloud" + (i + 1), clouds.transform, i % 2 == 0 ? -2.4f : 2.4f, -4 + 2 * i, typeof(BoxCollider2D), typeof(SpriteRenderer));
                cloud.GetComponent<BoxCollider2D>().size = new Vector2(1.2f, 4.4f);
                cloud.GetComponent<SpriteRenderer>().sprite = cloudSprite;
            }
            GameObject cloudExample = Make("CloudExample", null, 0, 0, typeof(BoxCollider2D));
            cloudExample.GetComponent<BoxCollider2D>().size = new Vector2(1.2f, 2);
            cloudExample.SetActive(false);
            GameObject lineCloud = Line("LineCloudCollide", 2);
            // Half a block height above the player: a block comes for each half block climbed.
            GameObject lineObstacles = Line("LineObstaclesCollide", 0);
            GameObject blockHeight = Make("BlockHeight", null, 0, 0, typeof(BoxCollider2D));
            blockHeight.GetComponent<BoxCollider2D>().size = new Vector2(4, 6);
            blockHeight.SetActive(false);
            GameObject pool = Make("Pool", null, 0, 0);

            Dictionary<string, Sprite> gamePlay = Assets<Sprite>("CharactersPics/CharactersGamePlay", "Game");
            Dictionary<string, Sprite> white = Assets<Sprite>("CharactersPics/Characters_White", "White");
            Dictionary<string, Sprite> inColor = Assets<Sprite>("CharactersPics/Characters_InColor", "Color");
            Assets<Material>("TailsMaterials", string.Empty);
            Blocks();

            GameObject manager = Make("GameManager", null, 0, 0, typeof(GameManager), typeof(AudioManager), typeof(MenuManager), typeof(CloudsControl), typeof(ObstaclesControl), typeof(EventManager), typeof(InputManager), typeof(AdsManager));
            GameManager gameManager = manager.GetComponent<GameManager>();
            gameManager.charactersNames = CharactersNames;
            GameObject particles = new GameObject("ParticleCoins", typeof(ParticleSystem));
            Engine.MakeAsset(particles);
            gameManager.particleCoins = particles.GetComponent<ParticleSystem>();

            AudioManager audio = manager.GetComponent<AudioManager>();
            audio.soundJump = Named<AudioClip>("Jump");
            audio.soundGameOver = Named<AudioClip>("GameOver");
            audio.soundCoin = Named<AudioClip>("Coin");
            audio.soundSuccess = Named<AudioClip>("Success");
            audio.volumeJump = 0.5f;
            audio.volumeGameOver = 1f;
            audio.volumeCoin = 0.7f;
            audio.volumeSuccess = 1f;

            CloudsControl cloudsControl = manager.GetComponent<CloudsControl>();
            cloudsControl.cloudsContainer = clouds.transform;
            cloudsControl.lineCloudCollide = lineCloud.transform;
            cloudsControl.cloudExample = cloudExample.transform;

            ObstaclesControl obstacles = manager.GetComponent<ObstaclesControl>();
            obstacles.poolObj = pool;
            obstacles.lineObstaclesCollide = lineObstacles.transform;
            obstacles.blockHeightPrefab = blockHeight.transform;

            AdsManager ads = manager.GetComponent<AdsManager>();
            ads.appIdAndroid = "app-android";
            ads.interZoneIdAndroid = "interstitial-android";
            ads.rewardZoneIdAndroid = "rewarded-android";
            ads.appIdIOS = "app-ios";
            ads.interZoneIdIOS = "interstitial-ios";
            ads.rewardZoneIdIOS = "rewarded-ios";

            Menus(manager.GetComponent<MenuManager>(), white, inColor);
        }

        static void Menus(MenuManager menu, Dictionary<string, Sprite> white, Dictionary<string, Sprite> inColor)
        {
            menu.coinsRewardVideoAd = new List<int> { 10, 20, 30 };
            menu.iconPlay = Named<Sprite>("IconPlay");
            menu.iconPause = Named<Sprite>("IconPause");
            menu.iconSoundOn = Named<Sprite>("IconSoundOn");
            menu.iconSoundOff = Named<Sprite>("IconSoundOff");

            Transform canvas = Ui("Canvas", null).transform;
            Transform inGame = (menu.menuInGamePlay = Ui("MenuInGamePlay", canvas)).transform;
            menu.textScore = Ui("TextScore", inGame, typeof(Text));
            menu.textCoins = Ui("TextCoins", inGame, typeof(Text));
            menu.textTapToPlay = Label("TextTapToPlay", inGame, "TAP TO PLAY");
            menu.tutorial = Label("Tutorial", inGame, "TAP LEFT OR RIGHT TO JUMP");
            Ui("IconPause", Button("BtnPause", inGame, menu.BtnPause).transform, typeof(Image)).GetComponent<Image>().sprite = menu.iconPause;

            Transform revive = (menu.menuRevive = Ui("MenuRevive", canvas)).transform;
            Ui("TextCountRevive", revive, typeof(Text));
            Button("BtnReviveWatchedAd", revive, menu.BtnReviveWatchedAd);
            Button("BtnCloseMenuRevive", revive, menu.BtnCloseMenuRevive);

            Transform end = (menu.menuEnd = Ui("MenuEnd", canvas)).transform;
            menu.scoreEnd = Ui("TextScoreEnd", end, typeof(Text));
            menu.highScoreEnd = Ui("TextHighScoreEnd", end, typeof(Text));
            menu.coinsEnd = Ui("TextCoinsEnd", end, typeof(Text));
            Button("BtnPlay", end, menu.BtnPlay);
            Button("BtnCharacter", end, menu.BtnCharacter);
            Button("BtnSound", end, menu.BtnSound);
            Ui("TextRewardCoinsInBtn", Button("BtnVideoReward", end, menu.BtnVideoAd).transform, typeof(Text));
            Ui("TextRewardCoins", Ui("PanelReward", end).transform, typeof(Text));
            Transform newCharacter = Ui("PanelNewCharacter", end).transform;
            Ui("TextNew", newCharacter, typeof(Text));
            Ui("NewCharacterGet", Button("BntNewCharacter", newCharacter, menu.BtnNewCharacter).transform, typeof(Image));
            Transform toNext = Ui("PanelCoinsToNextChar", end).transform;
            Ui("TextCoinsToNext", toNext, typeof(Text));
            Ui("NextCharacter", toNext, typeof(Image));

            Transform characters = (menu.menuCharacters = Ui("MenuCharacters", canvas)).transform;
            Ui("TextCharacterName", characters, typeof(Text));
            Transform panel = Ui("PanelCharacters", characters).transform;
            foreach (string name in CharactersNames)
            {
                GameObject button = Ui("Btn" + name, panel, typeof(Image), typeof(Button), typeof(Character));
                Character character = button.GetComponent<Character>();
                character.characterInColor = inColor[name];
                character.characterBlackWhite = white[name];
                button.GetComponent<Button>().onClick.AddListener(character.Select);
                Ui(name, button.transform, typeof(Image)).GetComponent<Image>().sprite = inColor[name];
            }
            Button("BtnCloseMenuCharacters", characters, menu.BtnCloseMenuCharacters);

            menu.menuRevive.SetActive(false);
            menu.menuEnd.SetActive(false);
            menu.menuCharacters.SetActive(false);
        }

        /// <summary>
        /// Prefabs/BlocksPref: three blocks a tier, 6 high, with enemies that between them use
        /// every mover, and coins, all clear of the block's centre, where LineObstaclesCollide
        /// comes. A closed path ends on its first point.
        /// </summary>
        static void Blocks()
        {
            blocks.Clear();
            Transform block = Block("Light", 1);
            Coin(block, -1, -1.5f);
            Enemy("EnemyX", block, 0, 1, typeof(MoveX), typeof(Rigidbody2D), typeof(AudioSource)).GetComponent<MoveX>().speedX = 1.5f;

            block = Block("Light", 2);
            Coin(block, 1, 1.5f);
            MoveX heli = Enemy("EnemyX", Make("EnemyXHeliCopter", block, 0, -1.5f).transform, 0, 0, typeof(MoveX), typeof(Rigidbody2D)).GetComponent<MoveX>();
            heli.objDirection = MoveX.Direction.ToLeft;
            heli.speedX = 1.2f;

            block = Block("Light", 3);
            Coin(block, -1, 0);
            MoveY(block, 1, 1.5f, -1.5f);

            block = Block("Middle", 1);
            Coin(block, 0, -2);
            Path(Enemy("EnemyPath", block, -1.5f, -1, typeof(MoveByPath), typeof(AudioSource)), false, -1.5f, -1, 0, 1, 1.5f, -1);

            block = Block("Middle", 2);
            Coin(block, 0, 2);
            Path(Enemy("EnemyPathLoop", block, -1, -1, typeof(MoveByPath)), true, -1, -1, 1, -1, 1, 1, -1, 1);

            block = Block("Middle", 3);
            Coin(block, 0, 2);
            Around(block, 0, 0, 1.2f);

            block = Block("Hard", 1);
            Coin(block, 1, -2);
            GameObject pendulum = Make("Pendulum", block, 0, 3, typeof(MovePendulum));
            Enemy("EnemyPendulum", pendulum.transform, 0, -2);

            block = Block("Hard", 2);
            Coin(block, -1, -2);
            MoveX moveX = Enemy("EnemyX", block, 0, 1.2f, typeof(MoveX), typeof(Rigidbody2D)).GetComponent<MoveX>();
            moveX.speedX = 2f;
            moveX.isRotateY = false;
            MoveY(block, -1, 2, -1);

            block = Block("Hard", 3);
            Coin(block, 1, 2);
            Around(block, -0.8f, -1.5f, 0.8f);
            Path(Enemy("EnemyPathLoop", block, -1, 1, typeof(MoveByPath), typeof(AudioSource)), true, -1, 1, 1, 1, 0, 2.5f);

            foreach (KeyValuePair<string, GameObject> prefab in blocks)
            {
                Resources.Add(prefab.Key, prefab.Value);
            }
        }

        // Put into Resources once whole, so that every part becomes an asset.
        static readonly List<KeyValuePair<string, GameObject>> blocks = new List<KeyValuePair<string, GameObject>>();

        static Transform Block(string tier, int number)
        {
            GameObject block = new GameObject("Block" + tier + number);
            blocks.Add(new KeyValuePair<string, GameObject>("Prefabs/BlocksPref/" + tier, block));
            return block.transform;
        }

        static GameObject Enemy(string name, Transform parent, float x, float y, params Type[] components)
        {
            GameObject enemy = Make(name, parent, x, y, components);
            enemy.AddComponent<BoxCollider2D>().size = new Vector2(0.6f, 0.6f);
            enemy.AddComponent<SpriteRenderer>().sprite = Named<Sprite>(name);
            return enemy;
        }

        static void Coin(Transform block, float x, float y)
        {
            GameObject coin = Make("Coin", block, x, y, typeof(Coin), typeof(CircleCollider2D), typeof(SpriteRenderer));
            coin.GetComponent<CircleCollider2D>().isTrigger = true;
            coin.GetComponent<CircleCollider2D>().radius = 0.25f;
            coin.GetComponent<SpriteRenderer>().sprite = Named<Sprite>("Coin");
        }

        static void MoveY(Transform block, float x, float startY, float endY)
        {
            Enemy("EnemyY", block, x, startY, typeof(MoveY), typeof(AudioSource)).GetComponent<MoveY>().endLimit = Make("EndLimit", block, x, endY);
        }

        static void Path(GameObject enemy, bool isClosedLoop, params float[] points)
        {
            MoveByPath path = enemy.GetComponent<MoveByPath>();
            path.isClosedLoop = isClosedLoop;
            for (int i = 0; i < points.Length; i += 2)
            {
                path.points1List.Add(Make("Point" + (i / 2 + 1), enemy.transform.parent, points[i], points[i + 1]));
            }
        }

        static void Around(Transform block, float x, float y, float radius)
        {
            Enemy("EnemyAround", block, x + radius, y, typeof(MoveAroundItSelf), typeof(AudioSource)).GetComponent<MoveAroundItSelf>().moveAround = Make("Pivot", block, x, y);
        }

        static GameObject Line(string name, float y)
        {
            GameObject line = Make(name, null, 0, y, typeof(BoxCollider2D));
            line.GetComponent<BoxCollider2D>().isTrigger = true;
            line.GetComponent<BoxCollider2D>().size = new Vector2(10, 0.2f);
            return line;
        }

        static GameObject Make(string name, Transform parent, float x, float y, params Type[] components)
        {
            GameObject gameObject = new GameObject(name, components);
            gameObject.transform.parent = parent;
            gameObject.transform.localPosition = new Vector3(x, y, 0);
            return gameObject;
        }

        static GameObject Ui(string name, Transform parent, params Type[] components)
        {
            List<Type> types = new List<Type>(components) { typeof(RectTransform) };
            GameObject gameObject = new GameObject(name, types.ToArray());
            gameObject.transform.parent = parent;
            return gameObject;
        }

        static GameObject Label(string name, Transform parent, string text)
        {
            GameObject label = Ui(name, parent, typeof(Text));
            label.GetComponent<Text>().text = text;
            return label;
        }

        static GameObject Button(string name, Transform parent, UnityAction onClick)
        {
            GameObject button = Ui(name, parent, typeof(Image), typeof(Button));
            button.GetComponent<Button>().onClick.AddListener(onClick);
            return button;
        }

        /// <summary>One asset a character, named after it, in that Resources folder.</summary>
        static Dictionary<string, T> Assets<T>(string folder, string suffix) where T : UnityEngine.Object, new()
        {
            Dictionary<string, T> assets = new Dictionary<string, T>();
            foreach (string name in CharactersNames)
            {
                assets[name] = Named<T>(name + suffix);
                Resources.Add(folder, assets[name]);
            }
            return assets;
        }

        static T Named<T>(string name) where T : UnityEngine.Object, new()
        {
            return new T { name = name };
        }
    }
}
