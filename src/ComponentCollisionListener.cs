/*
 * Reports the 3D collisions of one body part to the LevelControl singleton, acting by the tag of
 * what it hit and ignoring objects tagged Liam.
 */
using Ixberex;
using UnityEngine;
namespace SydaTia.Game
{
    public class ComponentCollisionListener : MonoBehaviour
    {
        [SerializeField]
        GameObject m_myParent;

        [SerializeField]
        bool m_isFoot = false;
        [SerializeField]
        bool m_isHead = false;

        // Start is called before the first frame update
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }


        private void OnCollisionEnter(Collision collision)
        {
            if (collision.transform.tag != "Liam")
            {
                // Both names are joined into a label that goes along with each landing report.
                string selfName = this.transform.gameObject.name;
                string otherName = collision.transform.gameObject.name;
                // A die-tagged hit always reports a failed landing, even for a foot.
                if (collision.transform.tag == "die")
                {

                    TMonoSingleton<LevelControl>.S.IsLand(false, selfName + "<<<<zhuangdaole>>>" + otherName);
                }else if(collision.transform.tag == "Bounce"){
                    // Bounce-tagged hits report nothing.
                    return;
                }
                else if (collision.transform.tag == "Upforce")
                {
                    // Upforce pushes the rigidbody of LevelControl's m_Liam, not this part, up and
                    // slightly forward (z 0.28).
                    TMonoSingleton<LevelControl>.S.AddBounceForce(TMonoSingleton<LevelControl>.S.m_Liam.transform.GetComponent<Rigidbody>(), 10000.0f, new Vector3(0, 1, 0.28f), ForceMode.Acceleration);
                }
                else
                {
                    // Any other tag reports a landing that counts as successful only if this part
                    // is marked as a foot.
                    TMonoSingleton<LevelControl>.S.IsLand(m_isFoot, selfName + "<<<<zhuangdaole>>>" + otherName);
                }
            }
        }

    }



}
