/*
 * An empty MonoBehaviour component with no fields or behaviour.
 */
using UnityEngine;

namespace com.jalnevo.zombieiomadness
{
	class LightningPowerController : MonoBehaviour
	{
	}
}
