/*
 * Animation buttons for a character. Idle clears Walk, SprintJump and SprintSlide, and each other
 * method sets its own bool and clears the other two, so at most one of them is true at a time.
 */
using UnityEngine;
public class ButtonFunction : MonoBehaviour
{
    public Animator animator;
    void Start()
    {
        animator = GetComponent<Animator>();
    }
    void Update()
    {
    }
    public void Idle()
    {
        // The Animator is fetched again on every call, so these methods do not depend on Start
        // having run.
        animator = GetComponent<Animator>();
        animator.SetBool("Walk", false);
        animator.SetBool("SprintJump", false);
        animator.SetBool("SprintSlide", false);
    }
    public void Walk()
    {
        animator = GetComponent<Animator>();
        animator.SetBool("Walk", true);
        animator.SetBool("SprintJump", false);
        animator.SetBool("SprintSlide", false);
    }
    public void SprintJump()
    {
        animator = GetComponent<Animator>();
        animator.SetBool("Walk", false);
        animator.SetBool("SprintJump", true);
        animator.SetBool("SprintSlide", false);
    }
    public void SprintSlide()
    {
        animator = GetComponent<Animator>();
        animator.SetBool("Walk", false);
        animator.SetBool("SprintJump", false);
        animator.SetBool("SprintSlide", true);
    }
}
