// The host's part that Unity's scenes do: builds each scene the scripts load, by name, out of the scripts' own
// components with their inspector fields set. Art and sounds are blank placeholders named after their fields.
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    public static void Register()
    {
        // The menu screens' controller fields stay at XboxController.Any, the only value their pad code acts on.
        Engine.scenes["SplashScreen"] = () => Screen<SplashScreenController>();
        Engine.scenes["StartMenu"] = () => Screen<StartMenuController>();
        Engine.scenes["Tutorial"] = () => Screen<TutorialController>();
        Engine.scenes["Creditos"] = () => Screen<CreditosController>();
        Engine.scenes["EndGame"] = () => Screen<EndGameController>();
        Engine.scenes["RoundStart"] = () =>
        {
            var round = Screen<RoundScreenController>();
            round.roundTimer = Label("roundTimer", 0, 0);
            round.gameScreens = new[] { "MainGame" };
        };
        Engine.scenes["MainGame"] = MainGame;
    }

    static T Screen<T>() where T : MonoBehaviour, new()
    {
        Script<SoundManager>(new GameObject("SoundManager")).soundState = true;
        return Script<T>(new GameObject(typeof(T).Name));
    }

    /// <summary>
    /// The screen is 17 units wide and 9 high around the origin; the character walks along a floor at the bottom.
    /// </summary>
    static void MainGame()
    {
        var game = Screen<GameController>();
        game.roundTimer = Label("roundTimer", 0, 4);
        game.playerOneScore = Label("playerOneScore", -7, 4);
        game.playerTwoScore = Label("playerTwoScore", 7, 4);
        Box(Thing("chao", 0, -4.5f), false).size = new Vector2(20, 1);

        // Made before the character, whose Start counts their colours.
        foreach (var x in new[] { -4f, -1f, 2f, 5f, 8f })
        {
            var ritual = Thing("ritual", x, -3.5f, "ritual");
            ritual.AddComponent<SpriteRenderer>();
            Box(ritual, true);
            Script<RitualController>(ritual);
        }

        var hint = Thing("dicaDefesaJogador", -7, -2);
        hint.AddComponent<SpriteRenderer>();
        var character = Thing("jogador", -7, -3.5f, "jogador");
        character.AddComponent<Rigidbody2D>();
        Box(character, false);
        character.AddComponent<Animator>();
        character.AddComponent<SpriteRenderer>();
        var jogador = Script<JogadorGameController>(character);
        jogador.mGameController = game.gameObject;
        jogador.dicaDefesaJogador = hint;

        var alvo = Thing("alvo", 0, 0);
        var crosshair = Script<AlvoController>(alvo);
        alvo.AddComponent<SpriteRenderer>().sprite = crosshair.alvoGrande;
        Box(alvo, true);
        var shooter = Script<AlvoGameController>(new GameObject("AlvoGameController"));
        shooter.alvo = alvo;
        shooter.maxMoveSpeed = 10;
        shooter.plantaPrefrab = Element("planta");
        shooter.fogoPrefrab = Element("fogo");
        shooter.geloPrefrab = Element("gelo");
        shooter.raioPrefrab = Element("raio");
    }

    static GameObject Element(string tag)
    {
        var element = GameObject.Prefab(tag);
        element.tag = tag;
        element.AddComponent<SpriteRenderer>().sprite = new Sprite { name = tag };
        Box(element, true);
        element.AddComponent<TiroController>();
        element.AddComponent<MagiaScript>();
        return element;
    }

    static GameObject Thing(string name, float x, float y, string tag = "Untagged")
    {
        var thing = new GameObject(name) { tag = tag };
        thing.transform.position = new Vector3(x, y, 0);
        return thing;
    }

    static Text Label(string name, float x, float y) => Thing(name, x, y).AddComponent<Text>();

    static BoxCollider2D Box(GameObject thing, bool isTrigger)
    {
        var box = thing.AddComponent<BoxCollider2D>();
        box.isTrigger = isTrigger;
        return box;
    }

    /// <summary>Adds the script, with its own AudioSources and a blank asset for each art and sound field.</summary>
    static T Script<T>(GameObject thing) where T : MonoBehaviour, new()
    {
        var script = thing.AddComponent<T>();
        foreach (var field in typeof(T).GetFields())
        {
            if (field.FieldType == typeof(AudioSource))
                field.SetValue(script, thing.AddComponent<AudioSource>());
            else if (field.FieldType == typeof(Sprite) || field.FieldType == typeof(AudioClip) || field.FieldType == typeof(RuntimeAnimatorController))
            {
                var asset = (Object)System.Activator.CreateInstance(field.FieldType);
                asset.name = field.Name;
                field.SetValue(script, asset);
            }
        }
        return script;
    }
}
