/*
 * Starts a looping background movie, sets gravity and creates a SmartFox client object. On each
 * repaint it draws CameraTexture1 as three side-by-side panels, each through its own corner pin
 * material.
 */
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Requests;
using Sfs2X.Util;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;

using UnityEngine;


namespace Ixlaria
{
    public class App : MonoBehaviour {
    
        // Our SmartFox client object
        SmartFox m_SmartFoxClient;

        //Config data
        const int FULL_SCREEN_WIDTH = 3840;
        const int FULL_SCREEN_HEIGHT = 1280;
        const bool SMART_FOX_DEBUG_MODE = true;
        const string serverName		= "192.168.2.179";
        const string zone			= "BasicExamples";
        const string roomName = "MainRoom";
        const int serverPort	= 9933;
        const int MaxRoomUsers	= 200;

        public Camera DisplayCamera;
        public Texture CameraTexture1;
        public MovieTexture BackgroundMovie;
        /// <summary>
        /// One corner pin material per screen third, left to right.
        /// </summary>
        public Material CornerPinMaterial_1;
        public Material CornerPinMaterial_2;
        public Material CornerPinMaterial_3;

        public bool SplitScreenOn = true;

        void Start () {
            // Gravity points along +z at 30 units per second squared, replacing the default
            // downward pull.
            Physics.gravity = new Vector3(0.0f, 0.0f, 30.0f);
            
            BackgroundMovie.loop = true;
            BackgroundMovie.Play();

            SetupSmartFox();
        }

        void Update () {
            if (SplitScreenOn && this.DisplayCamera.gameObject.activeSelf) {
            }
        }

        void OnGUI() {
            // OnGUI runs for several events per frame, so drawing only on Repaint draws each panel
            // once per frame.
            if (Event.current.type == EventType.Repaint && SplitScreenOn) {
                // The left and middle panels show the left and right halves of the texture, as
                // their source rects start at u 0 and u 0.5.
                Graphics.DrawTexture(new Rect(0, 0, Screen.width / 3, Screen.height), this.CameraTexture1, new Rect(0.0f, 0.0f, 0.5f, 1.0f), 0, 0, 0, 0, CornerPinMaterial_1);
                Graphics.DrawTexture(new Rect(Screen.width / 3, 0, Screen.width / 3, Screen.height), this.CameraTexture1, new Rect(0.5f, 0.0f, 0.5f, 1.0f), 0, 0, 0, 0, CornerPinMaterial_2);
                // The third panel fills the last third of the screen; a negative width mirrors the
                // right half horizontally.
                Graphics.DrawTexture(new Rect(2 * Screen.width / 3, 0, Screen.width / 3, Screen.height), this.CameraTexture1, new Rect(0.5f, 0.0f, -0.5f, 1.0f), 0, 0, 0, 0, CornerPinMaterial_3);
            }
        }

        void SetupSmartFox () {
            m_SmartFoxClient = new SmartFox();
        }

        void SetupSplitScreen() {
            //setup vars for split screen
        }
    }
}
