// Payment confirmation page: hides the site's header and footer around the result.
(function () {
    ["navbar", "footer", "dft-utility-bar"].forEach(function (name) {
        Array.prototype.forEach.call(document.getElementsByClassName(name), function (e) { e.style.display = "none"; });
    });
})();
