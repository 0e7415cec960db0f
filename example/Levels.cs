using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// Builds each level in code, as Unity loads a scene: its objects, their components and the scripts' public
    /// fields, so that every message reaches its receiver. Lengths are in metres; the keepers face -z, and so does
    /// the keeping round's camera, from behind the goal.
    /// </summary>
    public static class Levels
    {
        public static void Register()
        {
            Engine.Levels["main"] = Menu;
            Engine.Levels["football"] = Football;
            Engine.Levels["goalkeepit"] = Goalkeepit;
        }

        private static void Menu()
        {
            GameObject camera = Make("Main Camera", new Vector3(0, 1, -10));
            camera.AddComponent<Camera>();
            Fader(camera);
            var menu = camera.AddComponent<gui_main>();
            menu.cupButton = Button("Cup", null);
            menu.replayButton = Button("Replay", null);
            menu.stadium = Make("stadium", Vector3.zero).transform;
            Fps();
        }

        /// <summary>
        /// The shooting round: the player starts 35 m from the goal, with the ball just ahead of him, inside the
        /// trigger that pushes it on as he runs; the opponents spawn 5 to 29 m ahead of him. Boards stand behind
        /// the goal.
        /// </summary>
        private static void Football()
        {
            var round = new Round(180);
            Box(Make("boards", new Vector3(0, 0.5f, 186), round.goal, "box"), new Vector3(80, 1, 0.2f), Vector3.zero, false);
            var keeper = round.keeper.gameObject.AddComponent<GoalKeeper_Script>();
            keeper.ball = round.ball;
            GameObject player = Make("player", new Vector3(0, 0, 145), null, "player");
            Rigidbody body = Body(player, 4, 0);
            Box(player, new Vector3(0.6f, 1.8f, 0.4f), new Vector3(0, 0.9f, 0), false);
            player.AddComponent<Animation>();
            GameObject replacer = Make("ball_replacement", new Vector3(0, 0.5f, 145.8f), player.transform, "ball_replacement");
            Box(replacer, new Vector3(0.8f, 1, 0.8f), Vector3.zero, true);
            round.ball.position = new Vector3(0, 0.11f, 146.1f);
            GameObject fire = Make("fire", new Vector3(0, 0.5f, 155), null, "fire");
            Box(fire, Vector3.one, Vector3.zero, true);
            var runner = player.AddComponent<player>();
            runner.ball = round.ball;
            runner.ballT = round.ball.transform;
            runner.mainCamera = round.camera.transform;
            runner.goal = round.goal;
            runner.game = round.stadium;
            runner.goalKeeper = round.keeper.gameObject;
            runner.ball_pos = round.ball.gameObject;
            runner.ball_replacer = replacer;
            round.Play(body, fire.transform);

            // An opponent's box starts above the ball, which passes between his legs, so that he meets the player
            // himself; it doesn't reach the ground, so he runs without gravity.
            GameObject opponent = Make("opponent", Vector3.zero);
            Body(opponent, 50, 1).useGravity = false;
            opponent.AddComponent<ConstantForce>();
            opponent.AddComponent<Animation>();
            Box(opponent, new Vector3(0.6f, 1.5f, 0.6f), new Vector3(0, 1.15f, 0), false);
            opponent.AddComponent<opponent>();
            Engine.Template(opponent);
            var place = Make("placement", new Vector3(0, 0, 135)).AddComponent<placement>();
            place.goal = round.goal;
            place.player = player.transform;
            place.cameraTransform = round.camera.transform;
            place.goalKeeper = round.keeper;
            place.stadium = round.stadium.transform;
            place.ball = round.ball.transform;
            place.opponentPrefab = opponent;
            place.fire = fire;
        }

        /// <summary>
        /// The keeping round: the kicker runs on toward the goal from 28 m out and shoots from his kick point, 26
        /// to 35 m out (at once when it is behind him), before the ball that waits for him 23 m out has lain still
        /// for 2 s, which would end the round, and soon enough for his 7 s fallback to come before the round's 10 s
        /// timeout. No boards stop a wide shot.
        /// </summary>
        private static void Goalkeepit()
        {
            var round = new Round(60);
            var keeper = round.keeper.gameObject.AddComponent<goalkeepit>();
            keeper.capsuleCollider = round.keeper.GetComponent<CapsuleCollider>();
            GameObject center = Make("goal_center", new Vector3(0, 0, 60), round.goal);
            // The kicker has no collider, so he runs without gravity, and through the ball after his kick.
            GameObject kicker = Make("kicker", new Vector3(0, 0, 32));
            Rigidbody body = Body(kicker, 60, 1);
            body.useGravity = false;
            kicker.AddComponent<ConstantForce>().relativeForce = new Vector3(0, 0, 360);
            kicker.AddComponent<Animation>();
            var shooter = kicker.AddComponent<opponent_kicker>();
            shooter.ball = round.ball.gameObject;
            shooter.game = round.stadium;
            shooter.goal_center = center;
            round.ball.position = new Vector3(0, 0.11f, 37);
            round.Play(body, null);
            round.camera.transform.position = new Vector3(0, 3, 64);
            round.camera.transform.rotation = Quaternion.Euler(0, 180, 0);
        }

        /// <summary>What both rounds have: the pitch, the goal and its keeper, the ball, the stadium with Game and
        /// replay, the cameras, the pause and replay GUIs and the FPS counter.</summary>
        private sealed class Round
        {
            internal readonly Transform goal;
            internal readonly Transform keeper;
            internal readonly Rigidbody ball;
            internal readonly GameObject stadium;
            internal readonly GameObject camera;
            private readonly replay replay;
            private readonly balle balle;

            internal Round(float goalZ)
            {
                Box(Make("ground", new Vector3(0, 0, 100)), new Vector3(80, 1, 240), new Vector3(0, -0.5f, 0), false);
                goal = Make("goal", new Vector3(0, 0, goalZ)).transform;
                Box(Make("post left", new Vector3(-3.72f, 1.22f, goalZ), goal, "poteau"), new Vector3(0.12f, 2.44f, 0.12f), Vector3.zero, false);
                Box(Make("post right", new Vector3(3.72f, 1.22f, goalZ), goal, "poteau"), new Vector3(0.12f, 2.44f, 0.12f), Vector3.zero, false);
                Box(Make("crossbar", new Vector3(0, 2.5f, goalZ), goal, "poteau"), new Vector3(7.56f, 0.12f, 0.12f), Vector3.zero, false);
                Box(Make("goal_inside", new Vector3(0, 1.2f, goalZ + 1.2f), goal, "goal_inside"), new Vector3(7.32f, 2.4f, 2), Vector3.zero, true);
                keeper = Make("goalkeeper", new Vector3(0, 0, goalZ - 0.7f), goal, "GoalKeeper").transform;
                keeper.rotation = Quaternion.Euler(0, 180, 0);
                keeper.gameObject.AddComponent<Animation>();
                var capsule = keeper.gameObject.AddComponent<CapsuleCollider>();
                capsule.radius = 0.6f;
                capsule.center = new Vector3(0, 0.6f, 0);

                GameObject ballObject = Make("ball", Vector3.zero);
                ball = Body(ballObject, 2, 0.5f);
                Box(ballObject, new Vector3(0.22f, 0.22f, 0.22f), Vector3.zero, false);
                balle = ballObject.AddComponent<balle>();
                balle.postParticles = Particles("post particles", Vector3.zero, true);
                balle.boxParticles = Particles("box particles", Vector3.zero, true);
                balle.goal1 = Particles("goal particles 1", new Vector3(-3, 2, goalZ + 2), false);
                balle.goal2 = Particles("goal particles 2", new Vector3(3, 2, goalZ + 2), false);

                camera = Make("Main Camera", new Vector3(0, 3, goalZ - 45));
                var cam1 = camera.AddComponent<Camera>();
                Fader(camera);
                var pause = camera.AddComponent<PauseMenu>();
                pause.pauseGui = Make("pause", Vector3.zero);
                pause.resumeButton = Button("Resume", pause.pauseGui.transform);
                pause.quitButton = Button("Quit", pause.pauseGui.transform);
                pause.restartButton = Button("Restart", pause.pauseGui.transform);
                pause.goalKeeper = keeper.gameObject;
                GameObject second = Make("Camera 2", new Vector3(0, 3, goalZ - 40));
                var cam2 = second.AddComponent<Camera>();
                second.AddComponent<SmoothFollow>().target = ball.transform;

                stadium = Make("stadium", Vector3.zero);
                stadium.AddComponent<Game>().mainCamera = camera;
                replay = stadium.AddComponent<replay>();
                replay.ball = ball.transform;
                replay.goalKeeper = keeper;
                replay.cam1 = cam1;
                replay.cam2 = cam2;
                replay.goal1 = balle.goal1;
                replay.goal2 = balle.goal2;
                replay.replayGui = Make("replay gui", Vector3.zero);
                GameObject speed = Make("speed", Vector3.zero, replay.replayGui.transform);
                replay.speedText = speed.AddComponent<Text>();
                replay.speedText.text = "1x";
                var bar = new GameObject("bar", typeof(RectTransform));
                bar.transform.parent = replay.replayGui.transform;
                bar.AddComponent<heighter>().heightRatio = 0.15f;
                pause.game = stadium;
                balle.gameHolder = stadium;
                Fps();
            }

            /// <summary>Joins the one who plays the ball: replay records him, the ball runs on ahead of him.</summary>
            internal void Play(Rigidbody player, Transform fire)
            {
                replay.player = player.transform;
                balle.player = player;
                balle.fire = fire;
            }
        }

        private static GameObject Make(string name, Vector3 position, Transform parent = null, string tag = "Untagged")
        {
            var o = new GameObject(name) { tag = tag };
            o.transform.parent = parent;
            o.transform.position = position;
            return o;
        }

        private static Rigidbody Body(GameObject o, float mass, float drag)
        {
            var body = o.AddComponent<Rigidbody>();
            body.mass = mass;
            body.drag = drag;
            return body;
        }

        private static void Box(GameObject o, Vector3 size, Vector3 center, bool trigger)
        {
            var box = o.AddComponent<BoxCollider>();
            box.size = size;
            box.center = center;
            box.isTrigger = trigger;
        }

        private static Button Button(string name, Transform parent)
        {
            GameObject button = Make(name, Vector3.zero, parent);
            Make(name + " text", Vector3.zero, button.transform).AddComponent<Text>().text = name;
            return button.AddComponent<Button>();
        }

        private static void Fader(GameObject camera)
        {
            var fade = camera.AddComponent<fader>();
            fade.fadeTexture = new Texture2D();
            fade.logoTexture = new Texture2D();
            fade.font = new Font();
        }

        private static void Fps()
        {
            GameObject fps = Make("FPS", Vector3.zero);
            fps.AddComponent<Text>();
            fps.AddComponent<FPS>();
        }

        private static ParticleSystem Particles(string name, Vector3 position, bool template)
        {
            GameObject o = Make(name, position);
            if (template)
                Engine.Template(o);
            return o.AddComponent<ParticleSystem>();
        }
    }
}
